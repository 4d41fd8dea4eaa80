/*
 * Manages a user's training profiles, the zones inside each profile, and a bike profile with its
 * gears. TrainingProfileZoneManager and TrainingProfileManager extend List and add their own Add,
 * Remove and Clear. These check ownership, subscribe to each item's OnChange through one stored
 * delegate, and raise added, changed and deleted events. The static User.SerializationActive flag
 * decides whether those checks run; the factory methods set it around constructor calls and reset
 * it afterwards. The two comparers define the sort orders for zones and profiles, and BikeProfile
 * keeps a selected gear index with change events.
 */
using System;
using System.Collections.Generic;
using Data.Record;
using System.Drawing;
using System.Xml.Serialization;
using System.Collections;

namespace Data.User
{
    /// <summary>
    /// Add, Remove and Clear here hide the List methods rather than override them. Code calling
    /// through a List&lt;TrainingProfileZone&gt; or IList reference therefore reaches the base
    /// versions, without the checks, handler wiring or events.
    /// </summary>
    public class TrainingProfileZoneManager : List<TrainingProfileZone>
    {
        #region fields

        public event TrainingProfileZoneAction OnZoneAdded;
        public event TrainingProfileZoneAction OnZoneChanged;
        public event TrainingProfileZoneAction OnZoneDeleted;
        /// <summary>
        /// A single delegate instance is kept so that the -= in Remove and Clear detaches exactly
        /// the handler that Add attached.
        /// </summary>
        private TrainingProfileZoneAction changeHandler;
        /// <summary>
        /// The profile that owns this manager; every zone added here is passed to Initialize with
        /// it.
        /// </summary>
        private TrainingProfile prof;
        #endregion

        #region properties

         /// <summary>
        /// najde profil ve kterem se zona vytvari
        /// </summary>
        public TrainingProfile OwnerProfile
        {
            get
            {
                return prof;
            }
        }
        #endregion

        /// <summary>
        /// Metoda pro vytvoreni zon, musi se pouzit
        /// pro serializaci
        /// </summary>
        /// <returns></returns>
        public TrainingProfileZone CreateProfileZone()
        {
            // The flag is on only while the zone is constructed. The zone is returned but not
            // added, so the caller sets its values and then calls Add.
            User.SerializationActive = true;
            TrainingProfileZone z = new TrainingProfileZone(prof);
            User.SerializationActive = false;
            return z;
        }

        /// <summary>
        /// Takes the owning profile; unlike TrainingProfileManager's constructor, this one makes no
        /// SerializationActive check.
        /// </summary>
        public TrainingProfileZoneManager(TrainingProfile p)
        {
            prof = p;
            changeHandler = new TrainingProfileZoneAction(z_OnChange);
        }
 
        /// <summary>
        /// prida profilovou zonu
        /// </summary>
        /// <param name="z"></param>
        public void Add(TrainingProfileZone z)
        {
            // Null and already-contained zones are ignored silently; Contains relies on the zone's
            // Equals.
            if (z == null)
                return;
            //pokud uz obsahuje, tak se zase neprida
            if (this.Contains(z))
                return;

            //u serializace se to doinicializuje
            if(!User.SerializationActive)
            if (z.OwnerProfile != this.prof)
                throw new Exception("This zone is not created from this profile");

            // Initialize runs for every accepted zone, including zones accepted while the flag is
            // on and the owner check is skipped.
            z.Initialize(prof);
            base.Add(z);
            //zachytavani zmen zony
            z.OnChange += changeHandler;
            // OnZoneAdded fires before the resort, so at that moment the new zone still sits at
            // the end of the list.
            if (OnZoneAdded != null)
                OnZoneAdded(z);
            //setrideni podle velikosti
            this.Sort(new TrainingProfileZoneComparer());
            
        }
        //handler na zachytnuti zmeny zony
        private void z_OnChange(TrainingProfileZone zone)
        {
            //serazeni podle hodnoty a velikosti
            this.Sort(new TrainingProfileZoneComparer());
            // The list has already been resorted when OnZoneChanged fires, because a changed
            // border value can move the zone.
            if (OnZoneChanged != null)
                OnZoneChanged(zone);
        }
        /// <summary>
        /// smaze
        /// </summary>
        /// <param name="z"></param>
        /// <returns></returns>
        public bool Remove(TrainingProfileZone z)
        {
            // Returns false and raises nothing when the zone is not in the list.
            if (!this.Contains(z))
                return false;
            
            //v remove se vola remove z listu
            base.Remove(z);
            //aby se vyvolalo interni smazani
            z.CallDelete();
            // Detaches the shared handler, so later changes to the removed zone no longer resort
            // this list.
            z.OnChange -= changeHandler;
            if (OnZoneDeleted != null)
                OnZoneDeleted(z);
            return true;
        }
        public new void Clear()
        {
            // Zones are copied first, so the list is already empty when each CallDelete and
            // OnZoneDeleted runs. With no zones, nothing is raised.
            TrainingProfileZone[] zones = new TrainingProfileZone[Count];
            this.CopyTo(zones);
            base.Clear();
            foreach (TrainingProfileZone z in zones)
            {
                z.CallDelete();
                z.OnChange -= changeHandler;
                if (OnZoneDeleted != null)
                    OnZoneDeleted(z);
            }
        }
       

    }

    public class TrainingProfileZoneComparer : IComparer<TrainingProfileZone>
    {
        #region IComparer<TrainingProfileZone> Members

        public int Compare(TrainingProfileZone a, TrainingProfileZone b)
        {
            // The border value decides first: zones at 140 and 158 give a negative result, so
            // zones sort in ascending border order.
            int i = a.BorderValue.CompareTo(b.BorderValue);
            if (i != 0)
                return i;
            
            //implicitne velikosti
            if (a.LongName != null && b.LongName != null)
            {
                // Names are compared only when both sides have one, using culture-sensitive string
                // comparison. If either name is null the step is skipped rather than ordering the
                // nulls.
                i = a.LongName.CompareTo(b.LongName);
                if (i != 0)
                    return i;
            }
            if (a.ShortName != null && b.ShortName != null)
            {
                i = a.ShortName.CompareTo(b.ShortName);
                if (i != 0)
                    return i;
            }
            // Colour is the last tie-breaker; zones equal on all four values give 0.
            i = a.ColorValue.CompareTo(b.ColorValue);
            if (i != 0)
                return i;
            
            return 0;

        }

        #endregion
    }

    /// <summary>
    /// Jde o manazera, ktery je vystaven uzivateli
    /// Uchovava v sobe jednotlive tranovaci profily uzivatele
    /// Tento objekt je i serializovany   musi byt dostupny i 
    /// pres itarattor
    /// </summary>
    public class TrainingProfileManager : List<TrainingProfile>
    {

        #region fields
        public event TrainingProfileAction OnProfileAdded;//profil uz existuje
        public event TrainingProfileAction OnProfileChenged;//obsah v profilu
        public event TrainingProfileAction OnProfileDeleted;//profil uz existuje
        /// <summary>
        /// The owner is set once in the constructor; its UserName seeds generated profile keys.
        /// </summary>
        private User user;
        private TrainingProfileAction changeHandler;
        #endregion
        #region properties

        /// <summary>
        /// nalezne uzivatke, ktery je vlastnikem manazera
        /// </summary>
        [XmlIgnore]
        public User OwnerUser
        {
            get
            {
                return user;
            }
        }

        /// <summary>
        /// Metoda pro vytvoreni profilovych zon, musi se pouzit
        /// pro serializaci
        /// </summary>
        /// <returns></returns>
        public TrainingProfile CreateTrainingProfile(RecordAtributeType atr)
        {
            // Builds the key by appending UserName, then the current millisecond, day, month and
            // year as text with no separators. For user "rider1" at millisecond 7 on day 3 of
            // month 12, the text is "rider17312" followed by the year digits.
            return this.CreateTrainingProfile(atr, user.UserName + DateTime.Now.Millisecond + DateTime.Now.Day + DateTime.Now.Month + DateTime.Now.Year);


        }
        /// <summary>
        /// Metoda pro vytvoreni profilovych zon, musi se pouzit
        /// pro serializaci
        /// </summary>
        /// <returns></returns>
        public TrainingProfile CreateTrainingProfile(RecordAtributeType atr, string key)
        {
            //nejdrive to musi obsahovat dva zakladni profily

            if(this.Count<2)
                throw new Exception("At first must be create default wat and heart rate profile");

            // Requires at least two profiles already present, expected to be the defaults. The
            // flag is on while the profile is built and its type and key are set, and the profile
            // is returned without being added.
            User.SerializationActive = true;
            TrainingProfile trn = new TrainingProfile(this);
            trn.ControlRecordType = atr;
            trn.ProfileKey = key;
            User.SerializationActive = false;

           
            return trn;
        }

        /// <summary>
        /// Metoda prida profil
        /// </summary>
        /// <param name="t"></param>
        public void Add(TrainingProfile t)
        {
            // Null and already-contained profiles are ignored silently.
            if (t == null)
                return;
            //pokud uz obsahuje, tak se zase neprida
            if (this.Contains(t))
                return;
            
            // These checks run only outside serialization. Only this[0] is tested for the default
            // flags, and a non-default profile is refused until the list holds two entries.
            if(!User.SerializationActive)
            {
                if (t.DefaultProfileWAT && this.Count > 0 && this[0].DefaultProfileWAT)
                    throw new Exception("Is not possible to add next default wat profile !!!");
                if (t.DefaultProfileHRM && this.Count > 0 && this[0].DefaultProfileHRM)
                    throw new Exception("Is not possible to add next default heartrate profile !!!");

                if (t.DefaultProfileWAT == false && t.DefaultProfileHRM == false && this.Count < 2)
                    throw new Exception("At first you must add default profiles for wat and heart rate !!!");


                // Profiles must come from this manager. Update reaches this point with clones
                // after calling Initialize(this) on them.
                if (t.OwnerManager != this)
                    throw new Exception("This profile is not created by this manager !!");
            }
            // Unlike the zone manager, no sort is applied here, so profiles keep their insertion
            // order.
            base.Add(t);
            t.OnChange += changeHandler;
            if (OnProfileAdded != null)
                OnProfileAdded(t);

        }
        /// <summary>
        /// smaze
        /// </summary>
        /// <param name="z"></param>
        /// <returns></returns>
        public bool Remove(TrainingProfile t)
        {
            // An absent profile gives false. Only the default power profile is refused with an
            // exception; the default heart-rate profile can be removed through this method.
            if (!Contains(t))
                return false;

            if (t.DefaultProfileWAT)
                throw new Exception("Default profile is not possible to delete !!!");

            base.Remove(t);
            t.OnChange -= changeHandler;
            t.CallDelete();
            if (OnProfileDeleted != null)
                OnProfileDeleted(t);
            return true;
        }
        public new void Clear()
        {

            
             //copy for events
            TrainingProfile[] zones = new TrainingProfile[this.Count];
            // Works on a copy because Remove changes the list during the loop. Default power and
            // heart-rate profiles are skipped, so after Clear only those remain.
            this.CopyTo(zones);
            foreach (TrainingProfile z in zones)
            {
                //nemaze se default profil
                if(!z.DefaultProfileWAT && !z.DefaultProfileHRM)
                    this.Remove(z);
               
            }
        }
        /// <summary>
        /// Target of the single changeHandler delegate; it only forwards the changed profile to
        /// OnProfileChenged.
        /// </summary>
        private void t_OnChange(TrainingProfile prof)
        {
            if (OnProfileChenged != null)
                OnProfileChenged(prof);
        }
        #endregion
        #region constructor

        public TrainingProfileManager(User usr)
        {
            // Throws unless the caller has already set User.SerializationActive, so this manager
            // can only be built inside such a window.
            if (!User.SerializationActive)
                throw new Exception("This method is allowed only for serializer");

            user = usr;

            this.changeHandler = new TrainingProfileAction(t_OnChange);
           
        }
        #endregion

        /// <summary>
        /// vytvori default watovy profil ktery je pro vsechny stejny
        /// </summary>
        /// <returns></returns>
        public TrainingProfile CreateDefaultWATTrainingProfile()
        {
            // Builds the profile but does not add it to this manager. Each zone Add resorts by
            // border value, and because the values rise from 100 to 600 in steps of 100, the final
            // order is z1 to z6.
            User.SerializationActive = true;
            TrainingProfile trn = new TrainingProfile(this);
            trn.DefaultProfileWAT = true;
            trn.ProfileKey = "defaultwat";
            trn.ControlRecordType = RecordAtributeType.Power;
            User.SerializationActive = false;
            //vytvoreni defaultnich profilovych zon
            TrainingProfileZone z1 = trn.Zones.CreateProfileZone();
            TrainingProfileZone z2 = trn.Zones.CreateProfileZone();
            TrainingProfileZone z3 = trn.Zones.CreateProfileZone();
            TrainingProfileZone z4 = trn.Zones.CreateProfileZone();
            TrainingProfileZone z5 = trn.Zones.CreateProfileZone();
            TrainingProfileZone z6 = trn.Zones.CreateProfileZone();


            z1.BorderValue = 100;
            z2.BorderValue = 200;
            z3.BorderValue = 300;
            z4.BorderValue = 400;
            z5.BorderValue = 500;
            z6.BorderValue = 600;

            z1.Color = Color.FromArgb(0, 128, 255);
            z2.Color = Color.Green;
            z3.Color = Color.Yellow;
            z4.Color = Color.OrangeRed;
            z5.Color = Color.Red;
            z6.Color = Color.FromArgb(192, 192, 192);

            trn.Zones.Add(z1);
            trn.Zones.Add(z2);
            trn.Zones.Add(z3);
            trn.Zones.Add(z4);
            trn.Zones.Add(z5);
            trn.Zones.Add(z6);
            
            return trn;
        }
        /// <summary>
        /// Same pattern as the power profile, with five zones at 110, 140, 158, 175 and 200,
        /// reusing the colours of the first five power zones.
        /// </summary>
        public TrainingProfile CreateDefaultHRMTrainingProfile()
        {
            User.SerializationActive = true;
            TrainingProfile trn = new TrainingProfile(this);
            trn.DefaultProfileHRM = true;
            trn.ProfileKey = "defaulthrm";
            trn.ControlRecordType = RecordAtributeType.HeartRate;
            User.SerializationActive = false;
            //vytvoreni defaultnich profilovych zon
            TrainingProfileZone z1 = trn.Zones.CreateProfileZone();
            TrainingProfileZone z2 = trn.Zones.CreateProfileZone();
            TrainingProfileZone z3 = trn.Zones.CreateProfileZone();
            TrainingProfileZone z4 = trn.Zones.CreateProfileZone();
            TrainingProfileZone z5 = trn.Zones.CreateProfileZone();


            z1.BorderValue = 110;
            z2.BorderValue = 140;
            z3.BorderValue = 158;
            z4.BorderValue = 175;
            z5.BorderValue = 200;

            z1.Color = Color.FromArgb(0, 128, 255);
            z2.Color = Color.Green;
            z3.Color = Color.Yellow;
            z4.Color = Color.OrangeRed;
            z5.Color = Color.Red;

            trn.Zones.Add(z1);
            trn.Zones.Add(z2);
            trn.Zones.Add(z3);
            trn.Zones.Add(z4);
            trn.Zones.Add(z5);
            return trn;
        }
        /// <summary>
        /// vraci nazeleny defaultni profil  z wattama
        /// </summary>
        public TrainingProfile DefaultWatProfile
        {
            get
            {
                // A getter with a side effect: when no default power profile is present, it
                // creates one and adds it through Add, which raises OnProfileAdded.
                foreach (TrainingProfile p in this)
                    if (p.DefaultProfileWAT)
                        return p;
                // A rider made here (not by the web service) has no zones yet: the default ones.
                TrainingProfile d = CreateDefaultWATTrainingProfile();
                // Add runs with the flag off, but its two-entry rule does not block this profile
                // because it is a default.
                this.Add(d);
                return d;
            }
        }
        public TrainingProfile DefaultHRMProfile
        {
            get
            {
                // Same lazy creation as DefaultWatProfile, for the heart-rate default.
                foreach (TrainingProfile p in this)
                    if (p.DefaultProfileHRM)
                        return p;
                // A rider made here (not by the web service) has no zones yet: the default ones.
                TrainingProfile d = CreateDefaultHRMTrainingProfile();
                this.Add(d);
                return d;
            }
        }

        /// <summary>
        /// Aktualizuje profily tak ze napred smaze
        /// vsechny profily a pak je vytvori z objektu m
        /// ktery byl vytvoren v obchode a na konci aktualizuje vlastnika
        /// </summary>
        /// <param name="m"></param>
        public void Update(TrainingProfileManager m)
        {
            //nejdriv se smazou vsechny, ale ostatni
            this.Clear();
            
            //ostatni bysme meli mit --- ocekava se, ze ma
            TrainingProfile t1 = m.DefaultHRMProfile;
            // Reading both defaults from m first makes sure m holds them, and creates any that are
            // missing inside m itself.
            TrainingProfile t2 = m.DefaultWatProfile;

            //vymazou se idefaultni profily

            if(this.Count>0)
            {
                // After Clear only defaults remain. The two blocks each take whatever sits at
                // index 0 and remove it through base.Remove, which bypasses the guard in Remove
                // that refuses the default power profile; OnProfileDeleted still fires for each.
                TrainingProfile p = this[0];
                base.Remove(p);
                p.OnChange -= changeHandler;
                p.CallDelete();
                if (OnProfileDeleted != null)
                    OnProfileDeleted(p);
            }

            if(this.Count>0)
            {
                //pokud je prazdny, tak uz je to provedeno !!!
                TrainingProfile hp = this[0];
                base.Remove(hp);
                hp.OnChange -= changeHandler;
                hp.CallDelete();
                if (OnProfileDeleted != null)
                    OnProfileDeleted(hp);
            }



            // Clones go through the public Add with the flag off, in m's order. Any non-default
            // clone that arrives while fewer than two profiles are present makes Add throw, so m's
            // two defaults must come before its other profiles.
            foreach (TrainingProfile p in m)
            {
                TrainingProfile tmp2 = (TrainingProfile)p.Clone();
                tmp2.Initialize(this);
                this.Add(tmp2);
            }
          
        }
    }

    public class TrainingProfileComparer : IComparer<TrainingProfile>
    {
        #region IComparer<MyProfile> Members

        /// <summary>
        /// Sorts default profiles ahead of the rest, the power one first, then orders by
        /// ProfileKey.
        /// </summary>
        public int Compare(TrainingProfile a, TrainingProfile b)
        {
            // A null on either side is treated as equal.
            if (a == null || b == null)
                return 0;

            //defaultnich profil je pouze 2 z ruznych skupin
            if (a.DefaultProfileWAT)
                return b.DefaultProfileWAT ? 0 : -1;
            // Example: if a is the default heart-rate profile and b the default power one, this
            // line does not apply and the next returns 1, so the power profile sorts first. A
            // non-default a against a heart-rate b returns 1 here.
            if (b.DefaultProfileHRM)
                return a.DefaultProfileHRM ? 0 : 1;
            if (a.DefaultProfileHRM)
                return b.DefaultProfileWAT ? 1 : -1;
            if (b.DefaultProfileWAT)
                return 1;

            // Between non-default profiles, ProfileKey decides, compared culture-sensitively.
            return a.ProfileKey.CompareTo(b.ProfileKey);
            
        }

        #endregion
    }




    /// <summary>
    /// Holds one bike's settings and a current gear index into Gears. Setting Name, WheelSize,
    /// BikeType or Weight raises OnChange with null event args, while Selected and DefaultProfile
    /// raise nothing. Gear moves raise OnGearChanged only when the index actually changes.
    /// </summary>
    public class BikeProfile
    {
        #region events
        public event EventHandler OnDelete;
        public event EventHandler OnChange;
        public event EventHandler OnGearChanged;
        [XmlElement]
        public bool Selected
        {
            get
            {
                return selected;
            }
            set
            {
                selected = value;
            }
        }

        #endregion
        #region fields

        /// <summary>
        /// Created together with the profile; Gears has no setter, so XmlSerializer fills this same
        /// instance.
        /// </summary>
        private BikeProfileGearsManager gears = new BikeProfileGearsManager();
        private double wheelSize;
        private BikeProfileType type = BikeProfileType.Road;
        private double weight;
        private string profileName;
        private bool defProfile;
        private bool selected;
        /// <summary>
        /// Index into gears, starting at 0. It is not written to XML, so a loaded profile starts at
        /// the first gear.
        /// </summary>
        private int gearIndex;
        #endregion
        #region  properties

        public BikeProfile()
        {
        }

        /// <summary>
        /// manazer prevodu
        /// </summary>
        [XmlArray]
        public BikeProfileGearsManager Gears
        {
            get
            {
                return gears;
            }
        }
        [XmlElement]
        /// <summary>
        /// pokud jde o defaultni profil
        /// </summary>
        public bool DefaultProfile
        {
            get
            {
                return defProfile;
            }
            set
            {
                defProfile = value;
            }
        }


        /// <summary>
        /// nazev profilu unikatni
        /// </summary>
        [XmlElement]
        public string Name
        {
            get
            {
                return profileName;
            }
            set
            {
                profileName = value;
                if (OnChange != null)
                    OnChange(this, null);
            }
        }

        /// <summary>
        /// velikost kola v palcich    28
        /// </summary>
        [XmlElement]
        public double WheelSize
        {
            get
            {
                return wheelSize;
            }
            set
            {
                //default nastavim na mezi
               
                if (value > 10) value = 10;
                // Values above 10 are stored as 10, so setting 28 keeps 10; there is no lower
                // bound.
                wheelSize = value;
                if (OnChange != null)
                    OnChange(this, null);
            }
        }


        /// <summary>
        /// typ kola
        /// </summary>
        [XmlElement]
        public BikeProfileType BikeType
        {
            get
            {
                return type;
            }
            set
            {
                type = value;

                if (OnChange != null)
                    OnChange(this, null);
            }
        }

        /// <summary>
        /// vaha je v kg
        /// </summary>
        [XmlElement]
        public double Weight
        {
            get
            {
                return weight;
            }
            set
            {
                weight = value;
                if (OnChange != null)
                    OnChange(this, null);
            }
        }


        /// <summary>
        /// nastavene se podle actualPhase
        /// </summary>
        [XmlIgnore]
        public Gear ActualGear
        {
            get
            {
                // Returns null when the index is past the end, which also covers an empty gear
                // list at index 0.
                if(gearIndex>=gears.Count)
                        return null;
                return gears[gearIndex];
            }
            set
            {
                // A gear not in the list is ignored. IndexOf picks the first gear equal to the
                // value, and the event fires only if that index differs from the current one.
                if (!gears.Contains(value))
                    return;
                int i = gears.IndexOf(value);
                if (i != gearIndex)
                {
                    gearIndex = i;
                    if (OnGearChanged != null)
                        OnGearChanged(this, null);
                }
            }
          
        }

        public void GearToNerestGearIndex(double  ratio)
        {
            if (gears.Count == 0)
                return;
            // Linear search for the smallest distance to ratio. Because the test is a strict <, a
            // tie keeps the earlier gear: for ratios 2.0 and 3.0 and a target of 2.5, the 2.0 gear
            // wins. An empty list leaves the index unchanged.
            Gear nearest = gears[0];
            foreach (Gear gear in gears)
            {
                if (Math.Abs(ratio - gear.Ratio) < Math.Abs(ratio - nearest.Ratio))
                {
                    nearest = gear;
                }
               

            }
            // Goes through the ActualGear setter, so OnGearChanged fires only if the nearest gear
            // differs from the current one.
            this.ActualGear = nearest;
        }
        [XmlIgnore]
        public int ActualGerIndex
        {
            get
            {
                return gearIndex;
            }
            set
            {
                // Out-of-range values are ignored without error, and so is every value when the
                // list is empty.
                if (value < 0 || value >= gears.Count)
                    return;
                
                if (value != gearIndex)
                {
                    gearIndex = value;
                    if (OnGearChanged != null)
                        OnGearChanged(this, null);
                }
            }
           
        }
        
        public void GearUp()
        {
            // Stops at the last gear without raising anything.
            if (gearIndex + 1 >= gears.Count)
                return;
            gearIndex++;
            if (OnGearChanged != null)
                OnGearChanged(this, null);
        }
        public void GerDown()
        {
            // Stops at the first gear; each real move raises OnGearChanged once.
            if (gearIndex == 0) return;
            gearIndex--;
            if (OnGearChanged != null)
                OnGearChanged(this, null);
        }
        #endregion

    }


}
