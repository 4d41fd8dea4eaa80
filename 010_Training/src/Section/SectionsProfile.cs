/*
 * Describes a sectioned workout: metadata such as name, author, ratings and training-load figures,
 * plus a list of sections, timed instructions and media entries. It moves between three forms: XML
 * through the attributed properties and the parameterless constructor, a JSON API object read by
 * LoadFromJsonApiResult, and JSON text written by SaveToJson. Clone builds an independent copy for
 * use as a new profile, while ApplyProfile overwrites this profile's content from another. The
 * mode is stored both here and in the section list's Type; writing it through SectionsMode keeps
 * the two in step.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Net.Json;
using System.Globalization;
using Data;

namespace Training.Section
{
    public delegate void SectionsProfileAction(SectionsProfile p);

    public class SectionsProfile
    {
        /// <summary>
        /// -1 marks a profile without a server id; SaveToJson sends 0 for any id of 0 or below.
        /// </summary>
        int id = -1;
        int userID = -1;
        protected SectionsList sections;
        private string name;
        private string description;
        private string author;
        private long updateNumber;
        private double iff;
        private double np;
        private double tss;
        private double difficulity;
        private double rating;
        private int ratingCount;
        private string relatedContent;
        private string downlondLink;
        private string videoBrand;
        /// <summary>
        /// Unless set otherwise, a profile is shared privately and has user quality.
        /// </summary>
        private SectionSharingType shareType = SectionSharingType.privateShare;        
        private SectionQualityType qualityType = SectionQualityType.user;
        private bool certificated;
        private SectionControlType type;
        private bool deleted;

        List<SectionInstruction> instructions = new List<SectionInstruction>();
        List<SectionProfileMediaInfo> media = new List<SectionProfileMediaInfo>();

        /// <summary>
        /// Scans the media in order and stops at the first entry of the given type;
        /// ContainsDownloadedVideo is the same check for Video.
        /// </summary>
        public bool ContainsMediaType(SectionMediaType t)
        {
            foreach(SectionProfileMediaInfo i in media)
                if (i.MediaType == t) return true;
            return false;
        }

        [XmlArray]
        public List<SectionInstruction> Instructions
        {
            get { return instructions; }
        }

        [XmlIgnore]
        public bool ContainsDownloadedVideo
        {
            get
            {
                foreach (SectionProfileMediaInfo i in media)
                    if (i.MediaType == SectionMediaType.Video) return true;
                return false;
            }
        }

        /// <summary>
        /// Only the field is set here, so the section list's Type keeps its default until
        /// SectionsMode is assigned.
        /// </summary>
        public SectionsProfile(SectionControlType t)
        {
            type = t;
            sections = new SectionsList();
        }

        /// <summary>
        /// Used by the XML serializer and the JSON loader; the mode stays at its default until
        /// SectionsMode is set.
        /// </summary>
        public SectionsProfile()
        {
            sections = new SectionsList();
        }

        [XmlElement]
        public double IFF
        {
            get { return iff; }
            set { iff = value; }
        }

        [XmlElement]
        public double TSS
        {
            get { return tss; }
            set { tss = value; }
        }

        [XmlElement]
        public double NormalizedPower
        {
            get { return np; }
            set { np = value; }
        }

        [XmlElement]
        public double Rating
        {
            get { return rating; }
            set { rating = value; }
        }

        [XmlElement]
        public int RatingCount
        {
            get { return ratingCount; }
            set { ratingCount = value; }
        }

        [XmlElement]
        public double Difficulity
        {
            get { return difficulity; }
            set { difficulity = value; }
        }

        [XmlElement]
        public bool Certificated
        {
            get {return certificated; }
            set { certificated = value; }
        }        

        [XmlElement]
        public string DownloadLink
        {
            get { return downlondLink; }
            set { downlondLink = value; }
        }

        [XmlElement]
        public string RelatedContent
        {
            get { return relatedContent; }
            set { relatedContent = value; }
        }

        [XmlElement]
        public string VideoBrand
        {
            get { return videoBrand; }
            set { videoBrand = value; }
        }

        /// <summary>
        /// The copy starts as a new profile: id and user id stay -1, and author, sharing, last
        /// update and deleted are not carried over. Certification is false and ratings start at
        /// zero. Media, sections and instructions are cloned item by item, so editing the copy's
        /// lists leaves this profile unchanged.
        /// </summary>
        public SectionsProfile Clone()
        {
            SectionsProfile s = new SectionsProfile(type);
            s.Name = Name;
            s.description = Description;
            s.TSS = tss;
            s.certificated = false;
            s.difficulity = difficulity;
            s.DownloadLink = downlondLink;
            s.IFF = IFF;
            s.NormalizedPower = NormalizedPower;
            s.Quality = Quality;
            s.RatingCount = 0;
            s.Rating = 0;
            s.RelatedContent = RelatedContent;
            // Going through the property also sets the copy's section list Type.
            s.SectionsMode = SectionsMode;
            s.VideoBrand = VideoBrand;
            s.Sections.User = Sections.User;
            foreach (SectionProfileMediaInfo i in media)
                s.Media.Add(i.Clone());
            foreach (SectionsListItem i in sections)
                s.Sections.Add(i.Clone());
            foreach (SectionInstruction i in instructions)
                s.instructions.Add(i.Clone());
            return s;
        }

        /// <summary>
        /// Returns 0 unless the profile is in slope mode and has at least one section. The first
        /// section's Value1 divided by 100 is passed as the wind argument for 150 W at the user's
        /// weight, and the resulting speed is divided by the circumference and by 1.5. Example: a
        /// speed of 9 and a circumference of 2.1 give 9 / 2.1 / 1.5 ≈ 2.86.
        /// </summary>
        public double GetRecomandedInitialGearRatio(double userWeight,double circumference)
        {
            if (SectionsMode != SectionControlType.slope) return 0;
            if (sections.Count == 0) return 0;

            double wind = sections[0].Value1 / 100;
            double reqiuredSpeed = Utils.GetSpeedFromWat(150, userWeight, wind);
            double rkrank = reqiuredSpeed / circumference/ 1.5;
            return rkrank;
        }

        /// <summary>
        /// Overwrites content but keeps this profile's identity: ID, UserID, Author, Sharing,
        /// rating, certification and update number stay as they are. Instructions are neither
        /// cleared nor copied.
        /// </summary>
        public void ApplyProfile(SectionsProfile prf)
        {
            name = prf.name;
            description = prf.description;
            TSS = prf.tss;
            difficulity = prf.difficulity;
            DownloadLink = prf.downlondLink;
            IFF = prf.IFF;
            NormalizedPower = prf.NormalizedPower;
            Quality = prf.Quality;
            RelatedContent = prf.RelatedContent;
            SectionsMode = prf.SectionsMode;
            VideoBrand = prf.VideoBrand;

            // Clearing first leaves only prf's sections and media; Media returns the same list as
            // media. Items are cloned, so the two profiles share no section or media objects.
            sections.Clear();
            Media.Clear();

            foreach (SectionsListItem i in prf.Sections)
            {
                sections.Add(i.Clone());
            }

            foreach (SectionProfileMediaInfo i in prf.Media)
            {
                media.Add(i.Clone());
            }
        }

        [XmlElement]
        public long LastUpdate
        {
            get { return updateNumber; }
            set { updateNumber = value; }
        }

        [XmlElement]
        public bool Deleted
        {
            get { return deleted; }
            set { deleted = value; }
        }

        [XmlElement]
        public int ID
        {
            get { return id; }
            set { id = value; }
        }        
        
        [XmlElement]
        public string Author
        {
            get { return author; }
            set { author = value; }
        }

        [XmlElement]
        public SectionControlType SectionsMode
        {
            get { return type; }
            // The list's Type is written together with the field, so the two never differ after
            // this setter.
            set { sections.Type = value; type = value; }
        }

        [XmlElement]
        public SectionSharingType Sharing
        {
            get { return shareType; }
            set { shareType = value; }
        }

        [XmlElement]
        public SectionQualityType Quality
        {
            get { return qualityType; }
            set { qualityType = value; }
        }

        [XmlElement]
        public int UserID
        {
            get { return userID; }
            set { userID = value; }
        }

        [XmlElement]
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        [XmlElement]
        public string Name
        {
            get { return name; }
            set { name = value;}
        }

        public double GetMediaFileLenght(SectionProfileMediaInfo m)
        {
            return GetMediaFileLenght(m.FilePath);
        }

        /// <summary>
        /// Paths are compared after lowercasing both, and the length of the first matching entry is
        /// returned; with no match the result is 0.
        /// </summary>
        public double GetMediaFileLenght(string path)
        {
            foreach (SectionProfileMediaInfo i in media)
                if (i.FilePath.ToLower().CompareTo(path.ToLower()) == 0)
                {
                    return i.Lenght;
                }
            return 0;
        }

        [XmlArray]
        public SectionsList Sections
        {
            get { return sections; }
        }

        [XmlArray]
        public List<SectionProfileMediaInfo> Media
        {
            get { return media; }
        }

        /// <summary>
        /// Names are matched exactly, and unknown names or null values are skipped. Numbers have
        /// commas turned into dots before an invariant-culture parse.
        /// </summary>
        public static SectionsProfile LoadFromJsonApiResult(JsonObjectCollection tJson)
        {
            SectionsProfile ret = new SectionsProfile();
            try
            {
                foreach (JsonObject o in tJson)
                {
                    if (o.Name.CompareTo("id") == 0 && (o.GetValue()) != null)
                        ret.ID = int.Parse((o.GetValue()).ToString().Replace(",", "."), CultureInfo.InvariantCulture);

                    if (o.Name.CompareTo("lastupdate") == 0 && (o.GetValue()) != null)
                        ret.LastUpdate = long.Parse((o.GetValue()).ToString().Replace(",", "."), CultureInfo.InvariantCulture);                   

                    if (o.Name.CompareTo("intervaltypeid") == 0 && (o.GetValue()) != null)
                        ret.SectionsMode = (SectionControlType)int.Parse((o.GetValue()).ToString().Replace(",", "."));
                    if (o.Name.CompareTo("name") == 0 && (o.GetValue()) != null)
                        ret.Name = (o.GetValue()).ToString();
                    if (o.Name.CompareTo("username") == 0 && (o.GetValue()) != null)
                        ret.Author = (o.GetValue()).ToString();
                    if (o.Name.CompareTo("description") == 0 && (o.GetValue()) != null)
                        ret.Description = (o.GetValue()).ToString();                    
                    if (o.Name.CompareTo("download") == 0 && (o.GetValue()) != null)
                        ret.DownloadLink = (o.GetValue()).ToString();
                    if (o.Name.CompareTo("relatedcontent") == 0 && (o.GetValue()) != null)
                        ret.RelatedContent = (o.GetValue()).ToString();
                    if (o.Name.CompareTo("videobrand") == 0 && (o.GetValue()) != null)
                        ret.VideoBrand = (o.GetValue()).ToString();
                    if (o.Name.CompareTo("tss") == 0 && (o.GetValue()) != null)
                        ret.TSS = double.Parse((o.GetValue()).ToString().Replace(",", "."), CultureInfo.InvariantCulture);
                    if (o.Name.CompareTo("if") == 0 && (o.GetValue()) != null)
                        ret.IFF = double.Parse((o.GetValue()).ToString().Replace(",", "."), CultureInfo.InvariantCulture);
                    if (o.Name.CompareTo("np") == 0 && (o.GetValue()) != null)
                        ret.NormalizedPower = double.Parse((o.GetValue()).ToString().Replace(",", "."), CultureInfo.InvariantCulture);
                    if (o.Name.CompareTo("difficulty") == 0 && (o.GetValue()) != null)
                        ret.Difficulity = double.Parse((o.GetValue()).ToString().Replace(",", "."), CultureInfo.InvariantCulture);
                    if (o.Name.CompareTo("certified") == 0 && (o.GetValue()) != null)
                        ret.Certificated = int.Parse((o.GetValue()).ToString().Replace(",", ".")) == 1;
                    if (o.Name.CompareTo("rating") == 0 && (o.GetValue()) != null)
                        ret.Rating = double.Parse((o.GetValue()).ToString().Replace(",", "."), CultureInfo.InvariantCulture);
                    if (o.Name.CompareTo("ratingscount") == 0 && (o.GetValue()) != null)
                        ret.RatingCount = int.Parse((o.GetValue()).ToString().Replace(",", "."), CultureInfo.InvariantCulture);
                    if (o.Name.CompareTo("intervalqualityid") == 0 && (o.GetValue()) != null)
                        ret.Quality = (SectionQualityType)int.Parse((o.GetValue()).ToString().Replace(",", "."));
                    if (o.Name.CompareTo("intervalsharingid") == 0 && (o.GetValue()) != null)
                        ret.Sharing = (SectionSharingType)int.Parse((o.GetValue()).ToString().Replace(",", "."));

                    if (o.Name.CompareTo("segments") == 0 && (o.GetValue()) != null)
                    {
                        // The value is cast to a list, and each element to an object collection
                        // that SectionsListItem parses into one section.
                        List<JsonObject> segments = (List<JsonObject>)(o.GetValue());

                        foreach (JsonObjectCollection seg in segments)
                        {
                            SectionsListItem i = SectionsListItem.LoadFromJsonApiResult(seg);
                            ret.Sections.Add(i);
                        }
                    }

                    if (o.Name.CompareTo("instructions") == 0 && (o.GetValue()) != null)
                    {
                        List<JsonObject> segments = (List<JsonObject>)(o.GetValue());

                        foreach (JsonObjectCollection seg in segments)
                        {
                            SectionInstruction i = SectionInstruction.LoadFromJsonApiResult(seg);
                            ret.Instructions.Add(i);
                        }
                    }

                }
            }
            catch (System.Exception ex)
            {
                // Any failure ends the parse but is not passed on: the fields read before the
                // failing entry remain set, later entries are skipped, and the caller still gets a
                // profile.
                Console.Out.WriteLine(ex.Message);
            }

            return ret;
        }

        public string SaveToJson()
        {
            JsonObjectCollection collection = new JsonObjectCollection();

            // A new profile with id -1 is sent with id 0.
            if (id <= 0)
                collection.Add(new JsonNumericValue("id", 0));
            else
                collection.Add(new JsonNumericValue("id", ID));

            collection.Add(new JsonNumericValue("lastupdate", LastUpdate));
                        
                       
            collection.Add(new JsonNumericValue("intervaltypeid", (int)SectionsMode));
            collection.Add(new JsonNumericValue("intervalsharingid", (int)shareType));
            collection.Add(new JsonNumericValue("intervalqualityid", (int)qualityType));
            collection.Add(new JsonStringValue("name", Name));
            // The description goes out under the key "note".
            collection.Add(new JsonStringValue("note", description));                       

            collection.Add(new JsonStringValue("download", downlondLink));                       
            collection.Add(new JsonStringValue("relatedcontent", relatedContent));

            // The brand name is matched case-insensitively to a fixed numeric id, so "sufferfest"
            // sends 1. An empty or unmatched brand adds no videobrandid entry at all.
            if (!string.IsNullOrEmpty(videoBrand))
            {
                // This local id hides the id field within the block; the field's value was already
                // written above.
                int id = -1;
                if (videoBrand.ToLower().CompareTo(SectionProfileVideoType.CycleFilm.ToString().ToLower()) == 0)
                    id = 3;
                if (videoBrand.ToLower().CompareTo(SectionProfileVideoType.EpicRides.ToString().ToLower()) == 0)
                    id = 4;
                if (videoBrand.ToLower().CompareTo(SectionProfileVideoType.Other.ToString().ToLower()) == 0)
                    id = 6;
                if (videoBrand.ToLower().CompareTo(SectionProfileVideoType.RealRides.ToString().ToLower()) == 0)
                    id = 2;
                if (videoBrand.ToLower().CompareTo(SectionProfileVideoType.RideFit.ToString().ToLower()) == 0)
                    id = 5;
                if (videoBrand.ToLower().CompareTo(SectionProfileVideoType.SufferFest.ToString().ToLower()) == 0)
                    id = 1;

                if (id >= 0)
                    collection.Add(new JsonNumericValue("videobrandid", id));
            }

            collection.Add(new JsonNumericValue("userid", userID));
            collection.Add(new JsonStringValue("username", author));            

            // The section list produces its own JSON array, which is then given the name
            // "segments", the key LoadFromJsonApiResult reads.
            JsonArrayCollection segC = Sections.SaveToJson();
            segC.Name = "segments";
            collection.Add(segC);

            JsonArrayCollection array = new JsonArrayCollection();
            // Each instruction is written as an object with timefromstart, showtime and text, in
            // list order.
            for (int i = 0; i < instructions.Count; i++)
            {
                SectionInstruction ins = instructions[i];
                JsonObjectCollection obj = new JsonObjectCollection();
                obj.Add(new JsonNumericValue("timefromstart", ins.TimeFromStart));
                obj.Add(new JsonNumericValue("showtime", ins.ShowTime));
                obj.Add(new JsonStringValue("text", ins.Text));
                array.Add(obj);
            }

            array.Name = "instructions";
            collection.Add(array);
            
            // The indentation flag is global to the JSON library, so it is switched on only for
            // this call and switched off again.
            JsonUtility.GenerateIndentedJsonText = true; // OPTIONAL for pretty printing
            string json = collection.ToString();
            JsonUtility.GenerateIndentedJsonText = false;

            return json;
        }
    }
}
