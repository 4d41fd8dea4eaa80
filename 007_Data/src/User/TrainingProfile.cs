/*
 * A named training profile holding a zone collection, a key, a control record type and two default
 * flags, optionally tied to a manager. The static User.SerializationActive flag guards it: both
 * constructors throw while the flag is off, the default flags can be set only while it is on, and
 * a key that is already set can be replaced only then. ControlRecordType also cannot change on a
 * default WAT profile while the flag is off. Clone switches the flag on temporarily to build a
 * copy with cloned zones. Adding, deleting or changing a zone raises this profile's OnChange, and
 * CallDelete raises OnDelete.
 */
using System;
using System.Xml.Serialization;
using Data.Record;

namespace Data.User
{
    public class TrainingProfile : ICloneable
    {
        private TrainingProfileManager manager;

        private string profileName;
        private string profileKey;

        private bool defaultProfileWAT;
        private bool defaultProfileHRM;

        private TrainingProfileZoneManager zones;

        public event TrainingProfileAction OnChange;
        public event TrainingProfileAction OnDelete;

        // Kontrolni atribut zon
        [XmlArray]
        public TrainingProfileZoneManager Zones
        {
            get
            {
                return zones;
            }
        }


        public object Clone()
        {
            // Keeps the previous flag value and restores it at the end, so that a clone made
            // during serialization leaves the flag on.
            bool sa=User.SerializationActive;
            User.SerializationActive = true;

            // The parameterless constructor passes a null manager, so the clone has no manager
            // until Initialize is called.
            TrainingProfile run = new TrainingProfile();
            foreach (TrainingProfileZone zona in zones)
            {
                run.Zones.Add((TrainingProfileZone)zona.Clone());
            }
            run.ProfileName = this.ProfileName;
            // With the flag on, the key can be assigned even though the new instance's setter
            // guards key changes.
            run.ProfileKey = this.profileKey;

            run.DefaultProfileWAT = this.DefaultProfileWAT;
            run.DefaultProfileHRM = this.DefaultProfileHRM;
            // With the flag on, the default-profile check in the setter is skipped.
            run.ControlRecordType = ControlRecordType;

            User.SerializationActive = sa;

            return run;
        }

        private RecordAtributeType controlRecordType = RecordAtributeType.Power;

        /// <summary>
        /// Vytvori instanci profilu
        /// </summary>
        /// <param name="man">Manager</param>
        public TrainingProfile(TrainingProfileManager man)
        {
            // Construction outside serialization throws, which also applies to the parameterless
            // constructor because it chains here.
            if (!User.SerializationActive)
                throw new Exception("This method is allowed only for serializer");
            // All three zone events go to ZonesAction, so any zone edit is reported as a change of
            // this whole profile.
            zones = new TrainingProfileZoneManager(this);
            zones.OnZoneAdded += new TrainingProfileZoneAction(ZonesAction);
            zones.OnZoneDeleted += new TrainingProfileZoneAction(ZonesAction);
            zones.OnZoneChanged += new TrainingProfileZoneAction(ZonesAction);
            manager = man;
        }

        private void ZonesAction(TrainingProfileZone zone)
        {
            if (OnChange != null) OnChange(this);
        }

        /// <summary>
        /// Jmeno profilu
        /// </summary>
        [XmlElement]
        public string ProfileName
        {
            get
            {
                return profileName;
            }
            set
            {
                profileName = value;
            }
        }

        /// <summary>
        /// Primarni klic profilu
        /// </summary>
        [XmlElement]
        public string ProfileKey
        {
            get
            {
                return profileKey;
            }
            set
            {
                // The first assignment is allowed while the key is null or empty; once a key is
                // set, replacing it throws unless the flag is on.
                if (!String.IsNullOrEmpty(profileKey) && !User.SerializationActive) throw new Exception("Key of profile can reset only serializer");
                profileKey = value;
            }
        }

        /// <summary>
        /// Konstruktor bez managera
        /// </summary>
        public TrainingProfile()
            :
            this(null)
        {

        }

        internal void CallDelete()
        {
            if (OnDelete != null) OnDelete(this);
        }

        /// <summary>
        /// Attaches the owning manager to a profile that was built without one.
        /// </summary>
        internal  void Initialize(TrainingProfileManager man)
        {
            manager = man;
        }

        [XmlElement]
        public RecordAtributeType ControlRecordType
        {
            get
            {
                return controlRecordType;
            }
            set
            {
                // Outside serialization, only DefaultProfileWAT blocks the change; a profile with
                // only DefaultProfileHRM set can still change it.
                if (!User.SerializationActive)
                    if (defaultProfileWAT)
                    {
                        throw new Exception("Default profile is not possible to edit this property !!!");
                    }
                controlRecordType = value;
            }
        }

        /// <summary>
        /// Vraci manager ownera
        /// </summary>
        [XmlIgnore]
        public TrainingProfileManager OwnerManager
        {
            get
            {
                return manager;
            }
        }

        [XmlElement]
        public bool DefaultProfileWAT
        {
            get
            {
                return defaultProfileWAT;
            }
            set
            {
                if (!User.SerializationActive)
                    throw new Exception("This property can set only serializer !!!");
                defaultProfileWAT = value;
            }
        }

        [XmlElement]
        public bool DefaultProfileHRM
        {
            get
            {
                return defaultProfileHRM;
            }
            set
            {
                if (!User.SerializationActive)
                    throw new Exception("This property can set only serializer !!!");
                defaultProfileHRM = value;
            }
        }

    }
}
