/*
 * Holds server-side metadata for a track: name, place, GPS position, rating, owner, sizes,
 * version, lock and slopes, with short XML names for serialization. LoadFromJsonApiResult builds
 * an instance from a JSON object collection, parsing numbers with invariant culture. Mode and
 * content flags share one integer, content, read and written bit by bit by TrackMode, VideoTrack,
 * ContainsImages and ContainsSounds, or as a whole by ContentCode. Most setters raise onChange
 * through Change; those of Rating, AvgGrade, MaxGrade, TrackMode, TrackCheckStatus and
 * VideoDesktopUrl do not. Kind and Difficulity are enum views over the same fields that KindCode
 * and DifficultyNumber expose as raw numbers.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Data.Track
{
    /// <summary>
    /// Zaklad netInformaci
    /// </summary>
    [XmlType("trs")]
    public class TrackNetInfo
    {
        private string name;

        private string state;
        private string city;

        private string hash;
        private bool ergotrack;

        private float rating;

        private string usrName;

        private int ratingCount;

        /// <summary>
        /// Numeric fields start at MinValue or NaN rather than zero, so a value never filled in can
        /// be told apart from a real zero. LoadFromJsonApiResult leaves them at that value when the
        /// JSON lacks the key or holds null.
        /// </summary>
        private int gid = int.MinValue;

        // pozice
        private double lon = double.NaN;
        private double lat = double.NaN;
        // country code
        private int cID = int.MinValue;

        // narocnost
        private int difficulty = int.MinValue;
        // typ tratu
        private int kind = int.MinValue;

        // vlastnosti tratu

        private float lenght = float.NaN;
        private float ascent = float.NaN;
        /// <summary>
        /// Bit field: 2 marks GE mode, 4 video, 8 images and 16 sounds. The start value
        /// int.MinValue sets only the sign bit, so all four flags read false and ContentCode is
        /// negative until it is assigned.
        /// </summary>
        private int content = int.MinValue;
        /// <summary>
        /// Holds 0 to 3 when filled from the certification text; its getter reports 1 for non-video
        /// tracks.
        /// </summary>
        private int checkStatus;

        // videoadresa
        private string videoDekstopUrl;

        private int usrID = int.MinValue;


        // velikost video
        private long videoSize = long.MinValue;
        private long trackSize = long.MinValue;

        // verze
        private int version = int.MinValue;

        // data
        private Track trackData;
        private bool dataDownloading;

        // zablokovani
        private int lockID = int.MinValue;

        // levely
        private double maxGrade;
        private double avgGrade;

        // zmena zaznamu
        public event TrackNetInfoAction onChange;

        /// <summary>
        /// Po json objektu (ze serveru) vygeneruje instanci
        /// </summary>
        /// <returns></returns>
        public static TrackNetInfo LoadFromJsonApiResult(System.Net.Json.JsonObjectCollection tJson)
        {

            TrackNetInfo model = new TrackNetInfo();


            // Every name is tested against every key; unknown names are skipped, and when a name
            // repeats, the later value overwrites the earlier one.
            foreach (System.Net.Json.JsonObject Obj in tJson)
            {
                // Numbers are parsed after commas are turned into dots, using invariant culture,
                // so "12,5" and "12.5" both give 12.5. A null value keeps the field's start value.
                if (Obj.Name.CompareTo("upclimb") == 0)
                {
                    if (Obj.GetValue() != null)
                        model.Ascent = float.Parse((Obj.GetValue().ToString().Replace(",", ".")), System.Globalization.CultureInfo.InvariantCulture);
                }
                if (Obj.Name.CompareTo("difficulty") == 0)
                {
                    if (Obj.GetValue() != null)
                        model.difficulty = int.Parse((Obj.GetValue().ToString().Replace(",", ".")), System.Globalization.CultureInfo.InvariantCulture);
                }
                if (Obj.Name.CompareTo("ergo") == 0)
                {
                    // Boolean.Parse accepts "true" or "false" in any letter case and throws
                    // FormatException on any other text.
                    if (Obj.GetValue() != null)
                        model.ErgoTrack = Boolean.Parse(Obj.GetValue().ToString().Replace(",", "."));
                }
                if (Obj.Name.CompareTo("id") == 0)
                {
                    if (Obj.GetValue() != null)
                        model.GID = int.Parse((Obj.GetValue().ToString().Replace(",", ".")), System.Globalization.CultureInfo.InvariantCulture);
                }
                if (Obj.Name.CompareTo("location") == 0)
                {
                    if (Obj.GetValue() != null)
                    {
                        // The location value must be a list of JSON objects, or the cast throws;
                        // latitude and longitude inside it are parsed without a null check.
                        List<System.Net.Json.JsonObject> SubGroupArray = (List<System.Net.Json.JsonObject>)Obj.GetValue();
                        foreach (System.Net.Json.JsonObject ObjSub in SubGroupArray)
                        {
                            if (ObjSub.Name.CompareTo("latitude") == 0)
                            {
                                model.Latitude = double.Parse((ObjSub.GetValue().ToString().Replace(",", ".")), System.Globalization.CultureInfo.InvariantCulture);
                            }
                            if (ObjSub.Name.CompareTo("longitude") == 0)
                            {
                                model.Longitude = double.Parse((ObjSub.GetValue().ToString().Replace(",", ".")), System.Globalization.CultureInfo.InvariantCulture);
                            }
                        }
                    }
                }
                if (Obj.Name.CompareTo("length") == 0)
                {
                    if (Obj.GetValue() != null)
                        model.Lenght = float.Parse((Obj.GetValue().ToString().Replace(",", ".")), System.Globalization.CultureInfo.InvariantCulture);
                }
                if (Obj.Name.CompareTo("name") == 0)
                {
                    if (Obj.GetValue() != null)
                        model.Name = Obj.GetValue().ToString();
                }
                if (Obj.Name.CompareTo("rating") == 0)
                {
                    if (Obj.GetValue() != null)
                        model.Rating = float.Parse((Obj.GetValue().ToString().Replace(",", ".")), System.Globalization.CultureInfo.InvariantCulture);
                }
                if (Obj.Name.CompareTo("owner") == 0)
                {
                    if (Obj.GetValue() != null)
                        model.TrackOwnerUserName = Obj.GetValue().ToString();
                }
                if (Obj.Name.CompareTo("ownerid") == 0)
                {
                    if (Obj.GetValue() != null)
                        model.TrackOwnerUserID = int.Parse((Obj.GetValue().ToString().Replace(",", ".")), System.Globalization.CultureInfo.InvariantCulture);
                }
                if (Obj.Name.CompareTo("version") == 0)
                {
                    if (Obj.GetValue() != null)
                        model.Version = int.Parse((Obj.GetValue().ToString().Replace(",", ".")), System.Globalization.CultureInfo.InvariantCulture);
                }
                if (Obj.Name.CompareTo("video") == 0)
                {
                    if (Obj.GetValue() != null)
                        model.VideoDesktopUrl = Obj.GetValue().ToString();
                }
                if (Obj.Name.CompareTo("ratingcount") == 0)
                {
                    if (Obj.GetValue() != null)
                        model.RatingCount = int.Parse(Obj.GetValue().ToString().Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
                }
                if (Obj.Name.CompareTo("videosize") == 0)
                {
                    if (Obj.GetValue() != null)
                    {
                        // The same number is copied into TrackSize, so both sizes come from the
                        // single videosize key.
                        model.VideoSize = long.Parse(Obj.GetValue().ToString().Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
                        model.TrackSize = model.VideoSize;
                    }
                }
                if (Obj.Name.CompareTo("maxslope") == 0)
                {
                    if (Obj.GetValue() != null)
                        model.MaxGrade = double.Parse(Obj.GetValue().ToString().Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
                }
                if (Obj.Name.CompareTo("avgslope") == 0)
                {
                    if (Obj.GetValue() != null)
                        model.AvgGrade = double.Parse(Obj.GetValue().ToString().Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
                }
                if (Obj.Name.CompareTo("certification") == 0)
                {
                    if (Obj.GetValue() != null)
                    {
                        // Maps new to 0, poor to 1, verified to 2 and certified to 3; any other
                        // text leaves checkStatus at its current value, which is 0 on a new
                        // instance.
                        if (Obj.GetValue().ToString().CompareTo("new") == 0)
                            model.TrackCheckStatus = 0;
                        else if (Obj.GetValue().ToString().CompareTo("poor") == 0)
                            model.TrackCheckStatus = 1;
                        else if (Obj.GetValue().ToString().CompareTo("verified") == 0)
                            model.TrackCheckStatus = 2;
                        else if (Obj.GetValue().ToString().CompareTo("certified") == 0)
                            model.TrackCheckStatus = 3;
                    }
                }
                if (Obj.Name.CompareTo("sounds") == 0)
                {
                    if (Obj.GetValue() != null)
                        model.ContainsSounds = Boolean.Parse(Obj.GetValue().ToString().Replace(",", "."));
                }
            }
            // The video flag comes from the URL rather than from any key: it is set only for a
            // non-null URL longer than 10 characters, so a short or missing video entry clears bit
            // 4. That in turn makes TrackCheckStatus report 1.
            model.VideoTrack = (model.VideoDesktopUrl != null && model.VideoDesktopUrl.Length > 10);
            return model;
        }


        /// <summary>
        /// Pocet hodnoceni
        /// </summary>
        [XmlElement("ratc")]
        public int RatingCount
        {
            get
            {
                return ratingCount;
            }
            set
            {
                ratingCount = value;
                Change();
            }
        }

        /// <summary>
        /// Track
        /// </summary>
        [XmlIgnore]
        public Track TrackData
        {
            get
            {
                return trackData;
            }
            set
            {
                // Not serialized; setting it raises a change so that listeners can react when
                // downloaded data arrives.
                trackData = value;
                Change();
            }
        }


        /// <summary>
        /// Prumerny sklon tratu
        /// </summary>
        [XmlIgnore]
        public double AvgGrade
        {
            get
            {
                return avgGrade;
            }
            set
            {
                // Unlike most setters, this one raises no change; it is not serialized either, so
                // its value comes only from JSON or direct assignment, and the same holds for
                // MaxGrade.
                avgGrade = value;
            }
        }


        /// <summary>
        /// Maximalni sklon tratu
        /// </summary>
        [XmlIgnore]
        public double MaxGrade
        {
            get
            {
                return maxGrade;
            }
            set
            {
                maxGrade = value;
            }
        }


        /// <summary>
        /// Stahuje data
        /// </summary>
        [XmlIgnore]
        public bool TrackDataDownloading
        {
            get
            {
                return dataDownloading;
            }
            set
            {
                // Raises a change so that observers can track when a download starts and ends.
                dataDownloading = value;
                Change();
            }
        }
        /// <summary>
        /// Zajisti upozorneni na zmeny v parametrech objektu (udalost OnChange)
        /// </summary>
        private void Change()
        {
            // Does nothing when there are no subscribers.
            if (onChange != null) onChange(this);
        }

        /// <summary>
        /// Autor trati
        /// </summary>
        [XmlElement("usr")]
        public string TrackOwnerUserName
        {
            get
            {
                return usrName;
            }
            set
            {
                usrName = value;
                Change();
            }
        }

        /// <summary>
        /// Je ohodnoceny
        /// </summary>
        [XmlIgnore]
        public bool IsRated
        {
            get
            {
                // An unrated track keeps 0, and the Rating setter clamps negatives to 0, so only
                // positive ratings count.
                return rating > 0;
            }
        }

        /// <summary>
        /// Hodnoceni autora
        /// </summary>
        [XmlElement("rat")]
        public float Rating
        {
            get
            {
                return rating;
            }
            set
            {
                // Clamped to the range 0 to 5: 7.2 becomes 5 and -1 becomes 0. No change is
                // raised.
                rating = value;
                if (rating < 0) rating = 0;
                if (rating > 5) rating = 5;
            }
        }

        /// <summary>
        /// Je zablokovany autorem
        /// </summary>
        [XmlIgnore]
        public bool Islocked
        {
            get
            {
                // The start value int.MinValue and zero both mean unlocked; only a positive ID
                // locks.
                return LockID > 0;
            }
        }

        /// <summary>
        /// ID blokovani
        /// </summary>
        [XmlAttribute("lck")]
        public int LockID
        {
            get
            {
                return lockID;
            }
            set
            {
                lockID = value;
                Change();
            }
        }



        /// <summary>
        /// Verze Routy
        /// </summary>
        [XmlAttribute("vrs")]
        public int Version
        {
            get
            {
                return version;
            }
            set
            {
                version = value;
                Change();
            }
        }

        /// <summary>
        /// Velikost tratove zaznamu
        /// </summary>
        [XmlElement("tsz")]
        public long TrackSize
        {
            get
            {
                return trackSize;
            }
            set
            {
                trackSize = value;
                Change();
            }
        }

        /// <summary>
        /// Velikost videa
        /// </summary>
        [XmlElement("vsz")]
        public long VideoSize
        {
            get
            {
                return videoSize;
            }
            set
            {
                videoSize = value;
                Change();
            }
        }



        /// <summary>
        /// ID Owner
        /// </summary>
        [XmlAttribute("UID")]
        public int TrackOwnerUserID
        {
            get
            {
                return usrID;
            }
            set
            {
                usrID = value;
                Change();
            }
        }



        /// <summary>
        /// Rezim ergometru (klasicky nebo GE)
        /// </summary>
        [XmlIgnore]
        public TrackMode TrackMode
        {
            get
            {

                // Bit 2 set means GE; every other content value gives PLAIN.
                if ((content & 2) > 0)
                    return TrackMode.GE;
                return TrackMode.PLAIN;
            }
            set
            {
                // Sets bit 2 and then subtracts it again for PLAIN, so only that bit changes:
                // content 6 with PLAIN becomes 4. No change is raised.
                content = content | 2;
                if (value == TrackMode.PLAIN) content -= 2;
            }
        }

        /// <summary>
        /// Status overeni
        /// </summary>
        [XmlAttribute("crt")]
        public int TrackCheckStatus
        {
            get
            {
                // For a track without video, 1 is returned whatever was stored, and that value is
                // also what XML serialization writes.
                if (!VideoTrack)
                    return 1;
                return this.checkStatus;
            }
            set
            {
                checkStatus = value;
            }
        }

        /// <summary>
        /// Je trat s videem ?
        /// </summary>
        [XmlIgnore]
        public bool VideoTrack
        {
            get
            {

                return (content & 4) > 0;
            }
            set
            {
                // Same set-then-subtract pattern on bit 4: content 6 set to false becomes 2, and
                // content 2 set to true becomes 6.
                content = content | 4;
                if (!value) content -= 4;
                Change();
            }
        }

        /// <summary>
        /// Obsahuje bitmapy?
        /// </summary>
        [XmlIgnore]
        public bool ContainsImages
        {
            get
            {
                return (content & 8) > 0; ;
            }
            set
            {
                // Bit 8, handled the same way as the other flag setters.
                content = content | 8;
                if (!value) content -= 8;
                Change();
            }
        }



        /// <summary>
        /// Obsahuje zvuk?
        /// </summary>
        [XmlIgnore]
        public bool ContainsSounds
        {
            get
            {
                return (content & 16) > 0; ;
            }
            set
            {
                // Bit 16; LoadFromJsonApiResult fills it from the sounds key.
                content = content | 16;
                if (!value) content -= 16;
                Change();
            }
        }

        /// <summary>
        /// Kod obsahu
        /// </summary>
        [XmlAttribute("cnt")]
        public int ContentCode
        {
            get
            {
                return content;
            }
            set
            {
                // Replaces all flag bits at once, including the GE mode, video, image and sound
                // bits.
                content = value;
                Change();
            }
        }

        /// <summary>
        /// Kod kategorie
        /// </summary>
        [XmlAttribute("knd")]
        public int KindCode
        {
            get
            {
                return kind;
            }
            set
            {
                // Shares the kind field with Kind; this number is what gets serialized.
                kind = value;
                Change();
            }
        }


        /// <summary>
        /// Kategorie
        /// </summary>
        [XmlIgnore]
        public TrackAction Kind
        {
            get
            {
                // A plain cast, so a number with no named TrackAction member comes back as a raw
                // enum value and does not throw.
                return (TrackAction)kind;
            }
            set
            {
                kind = (int)value;
                Change();
            }
        }



        /// <summary>
        /// Je trat pro ergometr?
        /// </summary>
        [XmlElement("erg")]
        public bool ErgoTrack
        {
            get
            {
                return ergotrack;
            }
            set
            {
                ergotrack = value;
                Change();
            }
        }

        /// <summary>
        /// Obtiznost tratu
        /// </summary>
        [XmlIgnore]
        public TrackDifficulty Difficulity
        {
            get
            {
                // Shares the difficulty field with DifficultyNumber; only the number is
                // serialized.
                return (TrackDifficulty)difficulty;
            }
            set
            {
                difficulty = (int)value;
                Change();
            }
        }


        /// <summary>
        /// ID obtiznosti tratu
        /// </summary>
        [XmlAttribute("dif")]
        public int DifficultyNumber
        {
            get
            {
                return difficulty;
            }
            set
            {
                difficulty = value;
                Change();
            }
        }

        /// <summary>
        /// Vraci hash
        /// </summary>
        [XmlElement("key")]
        public string TrackHash
        {
            get
            {
                return hash;
            }
            set
            {
                hash = value;
                Change();
            }
        }

        /// <summary>
        /// Vraci mesto
        /// </summary>
        [XmlElement("cty")]
        public string City
        {
            get
            {
                return city;
            }
            set
            {
                city = value;
                Change();
            }
        }

        /// <summary>
        /// Vraci kraj
        /// </summary>
        [XmlElement("stt")]
        public string State
        {
            get
            {
                return state;
            }
            set
            {
                state = value;
                Change();
            }
        }



        /// <summary>
        /// Vraci ID zeme
        /// </summary>
        [XmlAttribute("CID")]
        public int CountryID
        {
            get
            {
                return cID;
            }
            set
            {
                cID = value;
                Change();
            }
        }


        /// <summary>
        /// Vraci GPS pozici
        /// </summary>
        [XmlElement("lon")]
        public double Longitude
        {
            get
            {
                return lon;
            }
            set
            {
                lon = value;
                Change();
            }
        }

        /// <summary>
        /// Vraci GPS pozici
        /// </summary>
        [XmlElement("lat")]
        public double Latitude
        {
            get
            {
                return lat;
            }
            set
            {
                lat = value;
                Change();
            }

        }
        /// <summary>
        /// Vraci jmeno 
        /// </summary>
        [XmlElement("nm")]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
                Change();
            }
        }

        /// <summary>
        /// Globalni ID
        /// </summary>
        [XmlAttribute("ID")]
        public int GID
        {
            get
            {
                return gid;
            }
            set
            {
                gid = value;
                Change();
            }
        }

        /// <summary>
        /// Vraci Delku tratu
        /// </summary>
        [XmlElement("len")]
        public float Lenght
        {
            get
            {
                return lenght;
            }
            set
            {
                lenght = value;
                Change();
            }
        }

        /// <summary>
        /// Vraci stoupani tratu
        /// </summary>
        [XmlElement("asc")]
        public float Ascent
        {
            get
            {
                return ascent;
            }
            set
            {
                ascent = value;
                Change();
            }
        }
        /// <summary>
        /// Vraci URL viedeo
        /// </summary>
        [XmlElement("url")]
        public string VideoDesktopUrl
        {
            get
            {
                return videoDekstopUrl;
            }
            set
            {
                // No change is raised, and the video flag is not updated here;
                // LoadFromJsonApiResult derives VideoTrack from this URL after its loop.
                videoDekstopUrl = value;
            }
        }
    }
}
