/*
 * Models a user profile: personal and physiological data, an optional photo, training and bike
 * profile managers, and a tamper check value, all persisted as XML through XmlSerializer. A
 * process-wide static flag marks when the serializer or a bulk update is writing the object. While
 * it is set, once-only identifiers may be overwritten and the change timestamp is not stamped.
 * Ordinary property setters stamp LastChange in UTC and raise OnChange. Load methods deserialize
 * and can verify the check value. Save methods recompute that value, pick a free file name under
 * the data path and write the XML. Gear and BikeProfileGearsManager hold the gear list of a bike
 * profile.
 */
namespace Data.User {
    using System;
    using System.IO;
    using System.Xml;
    using System.Xml.Serialization;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Text;

    ////////////////////////////////////////////////////////////////
    // Reprezentuje uzivatele
    ////////////////////////////////////////////////////////////////
    public class User : IComparable<User>, IDisposable
    {
        /// <summary>
        /// Static, so it is shared by every User in the process, not per instance. Code that sets
        /// it should clear or restore it afterwards. Otherwise UserName and GID stay overwritable
        /// and edits stop stamping LastChange for all users.
        /// </summary>
        private static bool serializationActive = false;
        private string userName = null;
        private string filePath = null;

        private string firstName = null;
        private string lastName = null;
        private string team = null;
        private string city = null;
        private string state = null;
        private string password = null;
        private int country = 0;
        private string icq = null;
        private string tel = null;
        private string skype = null;
        private string mail = null;
        private bool hidden = false;

        private double ftp = 0;
        private int maxHR = 0;
        private int restHR = 0;

        private float weight = 0.0f;
        private float height = 0.0f;
        private float vo2max = 0.0f;

        /// <summary>
        /// -1 means no id has been assigned yet; the GID setter relies on this value to allow the
        /// first assignment.
        /// </summary>
        private int gid = -1;
        private string checkHash = null;
        /// <summary>
        /// MinValue means never changed. UpdateFromPowerAgent deliberately writes MinValue back
        /// while no GID is assigned.
        /// </summary>
        private DateTime lastChange = DateTime.MinValue;
        private Sport preferedSport = Sport.Unknown;
        private UserSex sex = UserSex.NotSet;
        private DateTime birthDate = DateTime.MinValue;

        private BikeProfilesManager bikesManager = null;
        /// <summary>
        /// Owned by this instance: Dispose releases it, and Update stores a clone rather than the
        /// other user's image.
        /// </summary>
        private System.Drawing.Image userimage = null;
        private TrainingProfileManager profileManager = null;


        ////////////////////////////////////////////////////////////////
        // Konstructor
        ////////////////////////////////////////////////////////////////
        public User()
        {
            // The flag is saved and restored rather than cleared, so building a User inside a
            // deserialization leaves the surrounding pass still marked active.
            bool oldSer = serializationActive;
            serializationActive = true;
            profileManager = new TrainingProfileManager(this);
            serializationActive = oldSer;
            // All three manager events share one handler, so any profile add, delete or change
            // surfaces to listeners as a single OnChange on the user.
            profileManager.OnProfileAdded += new TrainingProfileAction(profileManagerAction);
            profileManager.OnProfileDeleted += new TrainingProfileAction(profileManagerAction);
            profileManager.OnProfileChenged += new TrainingProfileAction(profileManagerAction);
            bikesManager = new BikeProfilesManager(this);
        }

        private void profileManagerAction(TrainingProfile prof)
        {
            // Profile events raised while the flag is set are swallowed, so loading or
            // bulk-updating profiles does not spam OnChange.
            if (!serializationActive && OnChange != null)
                OnChange(this);
        }

        ////////////////////////////////////////////////////////////////
        // Delegate
        ////////////////////////////////////////////////////////////////
        public event UserAction OnChange;
        /// <summary>
        /// Raised only through CallDelete; the class itself never deletes anything.
        /// </summary>
        public event UserAction OnDelete;

        ////////////////////////////////////////////////////////////////
        // ToString()
        ////////////////////////////////////////////////////////////////
        public override string ToString()
        {
            return userName;
        }

        ////////////////////////////////////////////////////////////////
        // Properties
        ////////////////////////////////////////////////////////////////

        // jmeno uzivatele je stejne i id
        [XmlElement()] public string UserName
        {
            get { return userName; }
            set {
                // Null or empty counts as unset, so the first real name may be written once
                // outside serialization; any later change throws unless the flag is set.
                if (!String.IsNullOrEmpty(userName) && !serializationActive)
                    throw new Exception("This property is not possible to change !!!");

                userName = value; 
            }
        }

        // ochrana proti ruznym podvodneckym pokusum o zmenu uzivatelskych dat
        [XmlElement()] public string CheckValue
        {
            get { return checkHash; }
            set { checkHash = value; }
        }

        // spocita CheckValue z objektu User
        public static string GetCheckValue(User u)
        {
            // Both parts are concatenated as text. For user name "rider" and GID 42 the base is
            // "rider42"; with no name and no GID it becomes "-1", because a null string
            // concatenates as empty. A fixed suffix is appended before hashing.
            string hashBase = u.userName + u.GID.ToString();
            string value = Utils.GetHashStringFormatMD5(hashBase + "**hash**");

            return value;
        }

        // samotne datum narozeni z vypocitava
        [XmlIgnore()] public float Age
        {
            get 
            {
                // Uses 365-day years. For example, 7300 days since birth gives 20.0. With an unset
                // BirthDate (MinValue) the result is the span since year 1.
                return (float)DateTime.Now.Subtract(birthDate).TotalDays / 365.0f;
            }
        }

        // userID, pokud neni zadane, je na hodnote -1
        // jakmile je nastavene, uz nejde nijak zmenit !!!
        [XmlElement()] public int GID
        {
            get { return gid; }
            set
            {
                // Same once-only rule as UserName, but keyed on -1: the first assignment outside
                // serialization succeeds and the next throws.
                if (gid != -1 && !serializationActive)
                    throw new Exception("This property is not possible to change !!!");

                gid = value;
            }
        }

        // pohlavi uzivatele
        [XmlElement()] public UserSex Sex
        {
            get
            {
                // NotSet is reported as Male, so callers and the serializer never see NotSet
                // through this property; UpdateFromPowerAgent reads the field directly to detect
                // it.
                if (sex == UserSex.NotSet)
                    return UserSex.Male;
                else 
                    return sex;
            }
            set 
            { 
                sex = value;

                // The pattern shared by most setters: outside serialization the UTC timestamp
                // moves; OnChange fires either way, whenever it has subscribers.
                if (!serializationActive)
                    lastChange = DateTime.UtcNow;

                if (OnChange != null)
                    OnChange(this);
            }
        }

        // uzivatel je skryty = nebude zobrazen v seznamu uzivatelu
        [XmlIgnore()] public bool Hidden
        {
            get { return hidden; }
            set
            { 
                hidden = value;

                if (!serializationActive)
                    lastChange = DateTime.UtcNow;

                if (OnChange != null)
                    OnChange(this);
            }
        }

        // datum narozeni
        [XmlElement()] public DateTime BirthDate
        {
            get { return birthDate; }
            set
            {
                birthDate = value;

                if (!serializationActive)
                    lastChange = DateTime.UtcNow;
                
                if (OnChange != null)
                    OnChange(this);
            }
        }
        
        // heslo pro autentizaci
        [XmlElement()] public string Password
        {
            get { return password; }
            set
            {
                password = value;

                if (!serializationActive)
                    lastChange = DateTime.UtcNow;

                if (OnChange != null)
                    OnChange(this);
            }
        }
        // mesto uzivatele
        [XmlElement()] public string City
        {
            get { return city; }
            set
            {
                city = value;

                if (!serializationActive)
                    lastChange = DateTime.UtcNow;

                if (OnChange != null)
                    OnChange(this);
            }
        }
        // stat uzivatele
        [XmlElement()] public string State
        {
            get { return state; }
            set
            {
                state = value;

                if (!serializationActive)
                    lastChange = DateTime.UtcNow;

                if (OnChange != null)
                    OnChange(this);
            }
        }
        // mailova adresa
        [XmlElement()] public string Mail
        {
            get { return mail; }
            set
            {
                mail = value;

                if (!serializationActive)
                    lastChange = DateTime.UtcNow;

                if (OnChange != null)
                    OnChange(this);
            }
        }
        // skype id
        [XmlElement()] public string Skype
        {
            get { return skype; }
            set
            {
                skype = value;

                if (!serializationActive)
                    lastChange = DateTime.UtcNow;

                if (OnChange != null)
                    OnChange(this);
            }
        }
        // icq identifikace
        [XmlElement()] public string ICQ
        {
            get { return icq; }
            set
            {
                icq = value;

                if (!serializationActive)
                    lastChange = DateTime.UtcNow;

                if (OnChange != null)
                    OnChange(this);
            }
        }
        // mobilni telefon
        [XmlElement()] public string TelephoneNumber
        {
            get { return tel; }
            set
            {
                tel = value;

                if (!serializationActive)
                    lastChange = DateTime.UtcNow;

                if (OnChange != null)
                    OnChange(this);
            }
        }

        // aktualni vaha uzivatele
        [XmlElement()] public float Weight
        {
            get { return weight; }
            set
            {
                weight = value;

                if (!serializationActive)
                    lastChange = DateTime.UtcNow;

                if (OnChange != null)
                    OnChange(this);
            }
        }
        // aktualni vyska uzivatele
        [XmlElement()] public float Height
        {
            get { return height; }
            set
            {
                height = value;

                if (!serializationActive)
                    lastChange = DateTime.UtcNow;

                if (OnChange != null)
                    OnChange(this);
            }
        }
        // aktualni VO2Max uzivatele
        [XmlElement()] public float VO2Max
        {
            get { return vo2max; }
            set
            {
                vo2max = value;

                if (!serializationActive)
                    lastChange = DateTime.UtcNow;

                if (OnChange != null)
                    OnChange(this);
            }
        }

        // country code
        [XmlIgnore] public int Country
        {
            get { return country; }
            set
            {
                country = value;

                if (!serializationActive)
                    lastChange = DateTime.UtcNow;

                if (OnChange != null)
                    OnChange(this);
            }
        }
        // ISO-3166 Coutry code
        [XmlElement("Country")] public int CountryISO
        {
            // Only this ISO form is written to XML under the name "Country"; the internal code in
            // the country field is mapped through CountryTable in both directions. Unlike Country,
            // setting it neither stamps LastChange nor raises OnChange.
            get { return CountryTable.GetISOfromCode(country); }
            set { country = CountryTable.GetCodeFromISO(value); }
        }
        // datum posledni zmeny
        [XmlElement()] public DateTime LastChange
        {
            get { return lastChange; }
            set
            {
                // No timestamp stamping here since this is the timestamp itself, but listeners are
                // still notified.
                lastChange = value;

                if (OnChange != null)
                    OnChange(this);
            }
        }

        /// <summary>
        /// Getter-only collection: XmlSerializer fills the existing manager created in the
        /// constructor instead of replacing it.
        /// </summary>
        [XmlArray()] public TrainingProfileManager TrainingProfiles
        {
            get { return profileManager; }
        }
        /// <summary>
        /// MAX_HR, REST_HR and FTP are plain fields: setting them neither stamps LastChange nor
        /// raises OnChange.
        /// </summary>
        [XmlElement()] public int MAX_HR
        {
            get { return maxHR; }
            set { maxHR = value; }
        }
        [XmlElement()] public int REST_HR
        {
            get { return restHR; }
            set { restHR = value; }
        }
        [XmlElement()] public double FTP
        {
            get { return ftp; }
            set { ftp = value; }
        }

        // identifikace aktualnim procesem - nema cenu uzivatele sloucit !!!
        [XmlIgnore] public static bool SerializationActive
        {
            // Public so load and save helpers outside the class can open and close the
            // serialization window around FilePath and similar guarded members.
            get { return serializationActive; }
            set { serializationActive = value; }
        }
        // krestni jmeno
        [XmlElement()] public string FirstName
        {
            get { return firstName; }
            set
            {
                firstName = value;

                if (!serializationActive)
                    lastChange = DateTime.UtcNow;

                if (OnChange != null)
                    OnChange(this);
            }
        }
        // prijmeni
        [XmlElement()] public string LastName
        {
            get { return lastName; }
            set
            {
                lastName = value;

                if (!serializationActive)
                    lastChange = DateTime.UtcNow;

                if (OnChange != null)
                    OnChange(this);
            }
        }
        // preferovany sport
        [XmlIgnore()] public Sport PreferedSport
        {
            get { return preferedSport; }
            set
            {
                preferedSport = value;

                if (!serializationActive)
                    lastChange = DateTime.UtcNow;

                if (OnChange != null)
                    OnChange(this);
            }
        }
        // preferovany sport
        [XmlElement("PreferedSport")]
        public int PreferedSportValue
        {
            // The integer form is what reaches XML under "PreferedSport"; PreferedSport is the
            // typed view of the same field.
            get { return (int)preferedSport; }
            set
            {
                preferedSport = (Sport)value;

                if (!serializationActive)
                    lastChange = DateTime.UtcNow;

                if (OnChange != null)
                    OnChange(this);
            }
        }

        // tym
        [XmlElement()] public string Team
        {
            get { return team; }
            set
            {
                team = value;

                if (!serializationActive)
                    lastChange = DateTime.UtcNow;

                if (OnChange != null)
                    OnChange(this);
            }
        }

        /// <summary>
        /// Getter-only for the same reason as TrainingProfiles; Update clears and refills this same
        /// instance.
        /// </summary>
        [XmlArray()] public BikeProfilesManager Bikes
        {
            get { return bikesManager; }
        }

        // porovnani uzivatelu
        public int CompareTo(User u)
        {
            // Order comes from comparing the full XML text with the culture-aware
            // string.CompareTo, so two users compare equal only when every serialized value
            // matches. Each call also recomputes checkHash on both objects through SaveToString.
            string me = SaveToString();
            string other = u.SaveToString();

            return me.CompareTo(other);
        }

        // dispose functionality
        public void Dispose()
        {
            // Only the photo holds an unmanaged resource here; the managers are left alone.
            if (userimage != null)
            {
                // dispose userimage 
                userimage.Dispose();
                userimage = null;
            }
        }

        ////////////////////////////////////////////////////////////////
        // Fotografie uzivatele
        ////////////////////////////////////////////////////////////////
        [XmlIgnore()] public Image UserFoto
        {
            get { return userimage; }
            set
            {
                userimage = value;

                if (!serializationActive)
                    lastChange = DateTime.UtcNow;

                if (OnChange != null)
                    OnChange(this);
            }
        }

        [XmlElement]
        public byte[] UserFotoData
        {
            set
            {
                // Reachable only while the flag is set, so application code must use UserFoto
                // instead of raw bytes.
                if (!SerializationActive)
                    throw new System.ApplicationException("This property is only for serializer !!!");

                if (value == null) return;

                // decode image
                MemoryStream stream = new MemoryStream();
                // The bytes are copied into a memory stream and rewound to the start before
                // Image.FromStream decodes them; the stream stays open because that method needs
                // it for the image's lifetime.
                stream.Write(value, 0, value.Length);
                stream.Seek(0, SeekOrigin.Begin);

                // loading picture
                userimage = System.Drawing.Image.FromStream(stream);
            }
            get
            {
                if (!SerializationActive)
                    throw new System.ApplicationException("This property is only for serializer !!!");

                if (userimage == null)
                    return null;

                // nahraju obrazek do streamu jako PNG format
                MemoryStream stream = new MemoryStream();
                // Always re-encoded as PNG, whatever format the photo was loaded from, then copied
                // out into a byte array of the stream's length.
                userimage.Save(stream, ImageFormat.Png);
                stream.Seek(0, SeekOrigin.Begin);

                // nahraju stream do byte[]
                byte[] result = new byte[stream.Length];
                stream.Read(result, 0, (int)stream.Length);

                stream.Close();
                stream.Dispose();

                // vratim byte[]
                return result;
            }
        }


        ////////////////////////////////////////////////////////////////
        // Property FilePath
        ////////////////////////////////////////////////////////////////
        [XmlIgnore()] public string FilePath
        {
            get { return filePath; }
            set
            {
                // Only loaders may set the path, inside the serialization window; Save fills it
                // itself when it is empty.
                if (!serializationActive)
                    throw new Exception("This property must set serializer !!!");

                filePath = value;
            }
        }

        ////////////////////////////////////////////////////////////////
        // Aktualizuje objekt z obdrzeneho objektu
        ////////////////////////////////////////////////////////////////
        public void Update(User netUsr, DateTime upTime)
        {
            // The flag is raised so GID may be assigned and fields are written directly, bypassing
            // the setters; only one OnChange fires at the end.
            serializationActive = true;

            // A locally assigned GID is kept; the other user's id is adopted only when this one is
            // still -1.
            if (GID < 0)
                GID = netUsr.GID;

            userName = netUsr.UserName;
            // The caller's time becomes the change stamp, not the current clock, so after a sync
            // both sides carry the same LastChange.
            lastChange = upTime;
            lastName = netUsr.LastName;
            firstName = netUsr.FirstName;
            birthDate = netUsr.birthDate;
            city = netUsr.City;
            country = netUsr.Country;
            height = netUsr.Height;
            icq = netUsr.ICQ;
            mail = netUsr.Mail;
            password = netUsr.Password;
            preferedSport = netUsr.PreferedSport;
            // Read through the property, so a NotSet sex on the other user arrives here as Male.
            sex = netUsr.Sex;
            skype = netUsr.Skype;
            maxHR = netUsr.MAX_HR;
            restHR = netUsr.REST_HR;
            ftp = netUsr.FTP;
            state = netUsr.State;
            team = netUsr.Team;
            tel = netUsr.TelephoneNumber;

            // A clone is stored so each User can dispose its own image without breaking the other.
            if (netUsr.UserFoto != null)
                userimage = (System.Drawing.Image)netUsr.UserFoto.Clone();
            else
                userimage = null;

            vo2max = netUsr.VO2Max;
            weight = netUsr.Weight;

            profileManager.Update(netUsr.TrainingProfiles);

            // bike profily
            Bikes.Clear();
            // Bikes and their gears are rebuilt as new objects field by field, so later edits on
            // either user do not show up on the other.
            foreach (BikeProfile bp in netUsr.Bikes)
            {
                BikeProfile nbp = new BikeProfile();
                nbp.Name = bp.Name;
                nbp.Selected = bp.Selected;
                nbp.Weight = bp.Weight;
                nbp.WheelSize = bp.WheelSize;
                nbp.DefaultProfile = bp.DefaultProfile;
                nbp.BikeType = bp.BikeType;

                // gears
                foreach (Gear g in bp.Gears)
                {
                    Gear ng = new Gear(g.FrontCount, g.RearCount);
                    nbp.Gears.Add(ng);
                }

                this.Bikes.Add(nbp);
            }

            // Cleared to false rather than restored, whatever the flag held before the call.
            serializationActive = false;

            if (OnChange != null)
                OnChange(this);
        }

        public void UpdateFromPowerAgent(User netUsr)
        {
            // A merge rather than a copy: only values the other user actually carries overwrite
            // local ones. Password, preferred sport, HR values, FTP, photo and bikes are never
            // taken from it.
            serializationActive = true;

            // pouze pokud netUsr ma konkretni hodnotu !!!
            if (netUsr.UserName != null)
                userName = netUsr.UserName;

            // A user without a GID gets MinValue as its change stamp, while one with a GID is
            // stamped now.
            if (gid < 0)
                lastChange = DateTime.MinValue;
            else
                lastChange = DateTime.UtcNow;

            if (netUsr.LastName != null)
                lastName = netUsr.LastName;

            if (netUsr.FirstName != null)
                firstName = netUsr.FirstName;

            // Empty markers differ by type: null for strings, MinValue for the date, 0 for height,
            // weight, VO2Max and country, and NotSet for sex.
            if (netUsr.BirthDate != DateTime.MinValue)
                birthDate = netUsr.birthDate;

            if (netUsr.City != null)
                city = netUsr.City;

            if (netUsr.Height != 0.0)
                height = netUsr.Height;

            if (netUsr.ICQ != null)
                icq = netUsr.ICQ;

            if (netUsr.Mail != null)
                mail = netUsr.Mail;

            // The field is read here because the Sex property would turn NotSet into Male and
            // always overwrite.
            if (netUsr.sex != UserSex.NotSet)
                sex = netUsr.sex;

            if (netUsr.Skype != null)
                skype = netUsr.Skype;

            if (netUsr.State != null)
                state = netUsr.State;

            if (netUsr.Team != null)
                team = netUsr.Team;

            if (netUsr.tel != null)
                tel = netUsr.TelephoneNumber;

            if (netUsr.VO2Max != 0.0f)
                vo2max = netUsr.VO2Max;

            if (netUsr.Weight != 0.0f)
                weight = netUsr.Weight;

            // update country
            if (netUsr.country != 0)
                country = netUsr.Country;

            // Only the default power and HR profiles are considered, and only when both users have
            // one with the same number of zones; border values are then paired by zone index.
            if (netUsr.profileManager.Count > 0)
            {
                // watt profil
                TrainingProfile profMe = profileManager.DefaultWatProfile;
                TrainingProfile profOr = netUsr.profileManager.DefaultWatProfile;
                if (profMe != null && profOr != null &&
                        profMe.Zones.Count == profOr.Zones.Count)
                {
                    // The local zones are copied into a new array of equal length, and each entry
                    // gets the border value of the zone at the same index in the other profile.
                    TrainingProfileZone[] newZones =
                        new TrainingProfileZone[profMe.Zones.Count];
                    profMe.Zones.CopyTo(newZones, 0);

                    for (int i = 0; i < profMe.Zones.Count; i++)
                        newZones[i].BorderValue = profOr.Zones[i].BorderValue;
                }

                // hr profil
                TrainingProfile profHrMe = profileManager.DefaultHRMProfile;
                TrainingProfile profHrOr = netUsr.profileManager.DefaultHRMProfile;
                if (profHrMe != null && profHrOr != null &&
                        profHrMe.Zones.Count == profHrOr.Zones.Count)
                {
                    TrainingProfileZone[] newZones =
                        new TrainingProfileZone[profHrMe.Zones.Count];      
                    profHrMe.Zones.CopyTo(newZones, 0);

                    for (int i = 0; i < profHrMe.Zones.Count; i++)
                        newZones[i].BorderValue = profHrOr.Zones[i].BorderValue;
                }
            }

            // Like Update, this leaves the flag false and then raises a single OnChange.
            serializationActive = false;

            if (OnChange != null)
                OnChange(this);
        }

        public void Update(User netUsr)
        {
            // The other user's own LastChange becomes the stamp.
            Update(netUsr, netUsr.LastChange);
        }

        public void Update(string netXml)
        {
            // Loaded without the check-value test, so any deserializable XML is merged; a null
            // result from the loader is passed on to Update.
            User user = LoadUserFromString(netXml, false);
            this.Update(user);
        }

        ////////////////////////////////////////////////////////////////
        // Loading and saving operations
        ////////////////////////////////////////////////////////////////
        public static User LoadUserFromString(string s, bool checking)
        {
            User result = null;

            try
            {
                using (StringReader sr = new StringReader(s))
                {
                    XmlSerializer xs = new XmlSerializer(typeof(User));

                    // nacteni polozky !!!
                    SerializationActive = true;
                    // The flag is up only around Deserialize, so the once-only guards and
                    // serializer-only members accept the incoming values.
                    object o = xs.Deserialize(sr);
                    SerializationActive = false;
                    result = o as User;

                    if (result != null)
                    {
                        // With checking, a missing check value or one that differs from the value
                        // recomputed from the loaded name and GID rejects the whole user as null.
                        if (checking)
                        {
                            // provedu kontrolni vypocet
                            string chkHash = User.GetCheckValue(result);

                            if (result.CheckValue == null)
                                return null;

                            if (result.CheckValue.CompareTo(chkHash) != 0)
                                result = null;
                        }
                    }
                }
            }
            catch(Exception e1)
            {
                // Without this reset a failed parse would leave the static flag set for every
                // user; the original error is kept as the inner exception.
                SerializationActive = false;
                throw new ApplicationException("deserialization error in LoadUserFromString", e1);
            }

            return result;
        }

        public static User LoadUserFromFile(string file)
        {
            // The one-argument overload always verifies the check value.
            return LoadUserFromFile(file, true);
        }

        public static User LoadUserFromFile(string file, bool checking)
        {
            try
            {
                // nacteni ze souboru
                string s = System.IO.File.ReadAllText(file, Encoding.UTF8);

                // nacteni ze stringu
                User u = LoadUserFromString(s, checking);

                // nastaveni jmena souboru
                if (u != null)
                {
                    // FilePath throws outside serialization, so the loader opens the window just
                    // for this assignment.
                    User.SerializationActive = true;
                    u.FilePath = file;
                    User.SerializationActive = false;
                }

                return u;
            }
            catch (Exception e1)
            {
                throw new ApplicationException("deserialization error in LoadUserFromFile", e1);
            }
        }

        ////////////////////////////////////////////////////////////////
        // Ulozi uzivatele do souboru
        ////////////////////////////////////////////////////////////////
        public bool Save()
        {
            // nastaveni jmena souboru
            if (String.IsNullOrEmpty(filePath))
            {
                // zadny soubor neni
                string userXmlName = lastName;

                // pokud neexistuje lastName, nastavim jmeno 
                if (String.IsNullOrEmpty(userXmlName))
                    userXmlName = userName;

                // Naming runs only the first time, while filePath is empty. The base name is the
                // last name, or the user name when there is none, and hidden users go to a Hidden
                // subfolder.
                if (!hidden)
                {
                    // visible user
                    if (File.Exists(Utils.GetDataPath() + "Users\\" + userXmlName + ".xml"))
                    {
                        // aktualni jmeno souboru uz existuje !!!
                        // najdu proto nejaky nejmensi index, ktery daneho uzivatele moze reprezentovat
                        for (int i = 2; ; i++)
                        {
                            // Suffixes are tried from 2 upwards until a free name is found. For
                            // example, if "rider.xml" and "rider(2).xml" exist, the file becomes
                            // "rider(3).xml".
                            if (File.Exists(Utils.GetDataPath() + "Users\\" + userXmlName + "(" + i + ").xml"))
                                continue;

                            userXmlName = userXmlName + "(" + i + ")";
                            break;
                        }
                    }
                    // From here on the path is kept, so later saves overwrite the same file even
                    // if names or Hidden change.
                    filePath = Utils.GetDataPath() + "Users\\" + userXmlName + ".xml";
                }
                else
                {
                    // hidden user
                    if (File.Exists(Utils.GetDataPath() + "Users\\Hidden\\" + userXmlName + ".xml"))
                    {
                        // aktualni jmeno souboru uz existuje !!!
                        // najdu proto nejaky nejmensi index, ktery daneho uzivatele moze reprezentovat
                        for (int i = 2; ; i++)
                        {
                            if (File.Exists(Utils.GetDataPath() + "Users\\Hidden\\" + userXmlName + "(" + i + ").xml"))
                                continue;

                            userXmlName = userXmlName + "(" + i + ")";
                            break;
                        }
                    }
                    filePath = Utils.GetDataPath() + "Users\\Hidden\\" + userXmlName + ".xml";
                }
            }

            // A failed write returns false; the reason is reported through Program.ProgramError
            // and not thrown.
            return this.SaveToFile(new FileInfo(filePath));
        }

        ////////////////////////////////////////////////////////////////
        // Ulozi uzivatele do stringu
        ////////////////////////////////////////////////////////////////
        public string SaveToString()
        {
            // updatuji hodnotu ochranneho prvku
            checkHash = User.GetCheckValue(this);

            // The check value was refreshed just above, so the written XML always carries a value
            // matching the current name and GID, which the checking loaders expect.
            StringBuilder sb = new StringBuilder();

            try
            {
                using (StringWriter sw = new StringWriter(sb))
                {
                    XmlSerializer xs = new XmlSerializer(typeof(User));
                
                    // As in loading, the flag covers only the Serialize call so that UserFotoData
                    // can be read.
                    SerializationActive = true;
                    xs.Serialize(sw, this);
                    SerializationActive = false;
                }
                
                return sb.ToString();
            }
            catch(Exception e1)
            {
                // Errors are reported and null is returned instead of throwing; SaveToFile treats
                // null as failure.
                SerializationActive = false;
                Program.ProgramError(e1);
                return null;
            }
        }

        ////////////////////////////////////////////////////////////////
        // Ulozi uzivatele do souboru
        ////////////////////////////////////////////////////////////////
        public bool SaveToFile(FileInfo file)
        {
            try
            {
                string data = SaveToString();
                if (data == null)
                    return false;

                // FileMode.Create overwrites an existing file completely, so the whole user is
                // rewritten on every save.
                using (FileStream fs = new FileStream(file.FullName, FileMode.Create, FileAccess.Write))
                {
                    using (StreamWriter sw = new StreamWriter(fs))
                        sw.Write(data);
                }
                return true;
            }
            catch (Exception e1)
            {
                Program.ProgramError(new ApplicationException(
                    "Error during saving user into file User.SaveToFile ", e1));

                return false;
            }
        }

        /// <summary>
        /// Lets other code in the assembly notify OnDelete listeners that this user is going away.
        /// </summary>
        internal void CallDelete()
        {
            if (OnDelete != null)
                OnDelete(this);
        }
    }

    /// <summary>
    /// One chainring-and-sprocket combination, stored in XML as Front and Rear attributes.
    /// </summary>
    public class Gear
    {
        private int front;
        private int rear;

        /// <summary>
        /// The parameterless constructor lets XmlSerializer create instances before filling the
        /// attributes.
        /// </summary>
        public Gear()
        { }

        public Gear(int f, int r)
        {
            front = f;
            rear = r;
        }

        [XmlAttribute("Front")]
        public int FrontCount
        {
            get { return front; }
            set { front = value; }
        }

        [XmlAttribute("Rear")]
        public int RearCount
        {
            get { return rear; }
            set { rear = value; }
        }

        [XmlIgnore()]
        public double Ratio
        {
            get
            {
                // A zero rear count yields a fixed 0.01 instead of dividing by zero. Otherwise,
                // for example, 50 front and 25 rear gives 2.0.
                if (rear == 0)
                    return 0.01;
                else
                    return (double)front / (double)rear;
            }
        }
    }


    /// <summary>
    /// The gear list of a bike: it refuses duplicates, stays sorted after each addition and raises
    /// add and delete events.
    /// </summary>
    public class BikeProfileGearsManager : List<Gear>
    {
        public event EventHandler OnGearAdded;
        public event EventHandler OnGearDeleted;

        /// <summary>
        /// Declared with new, so the check, sort and event apply only when called through this
        /// type, not through a List&lt;Gear&gt; reference.
        /// </summary>
        public new void Add(Gear g)
        {
            // Gear does not override Equals, so duplicates here mean the same instance; two
            // separate Gears with equal counts are both kept.
            if (this.Contains(g))
                return;

            base.Add(g);
            // The whole list is re-sorted with BikeProfileGearSorter after every insertion, before
            // listeners are told.
            this.Sort(new BikeProfileGearSorter());

            if (OnGearAdded != null)
                OnGearAdded(this, null);
        }

        public new bool Remove(Gear g)
        {
            if (!this.Contains(g))
                return false;

            // OnGearDeleted fires only when the gear was present; an absent gear returns false
            // with no event.
            base.Remove(g);

            if (OnGearDeleted != null)
                OnGearDeleted(this, null);

            return true;
        }
    }
}
