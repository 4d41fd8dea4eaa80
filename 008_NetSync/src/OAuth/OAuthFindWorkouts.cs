/*
 * Searches workouts for a user with a GET request to the API's /interval/list path. The caller
 * sets filter properties; SetUpParameters, an OAuthOperation override, turns every filter holding
 * a usable value into a query parameter. OperationResult, also an override, converts a JSON array
 * reply into FoundWorkouts.
 */
using System.Net.Json;
using Training.Section;

namespace NetSync.OAuth {
    public class OAuthFindWorkouts : OAuthOperation {

        /// <summary>
        /// Only the user ID is fixed here. Every filter starts unset (-1, null, false or 0) and
        /// stays out of the query until changed.
        /// </summary>
        public OAuthFindWorkouts(int userID) {
            this.userID = userID;
        }

        public string Author {
            get {
                return author;
            }
            set {
                author = value;
            }
        }

        public string Name {
            get {
                return name;
            }
            set {
                name = value;
            }
        }

        public double Rating {
            get {
                return rating;
            }
            set {
                rating = value;
            }
        }

        public bool Certified {
            get {
                return certified;
            }
            set {
                certified = value;
            }
        }

        public bool My {
            get {
                return my;
            }
            set {
                my = value;
            }
        }

        public bool Video {
            get {
                return video;
            }
            set {
                video = value;
            }
        }

        public int DurationTo {
            get {
                return durationto;
            }
            set {
                durationto = value;
            }
        }

        public int DurationFrom {
            get {
                return durationfrom;
            }
            set {
                durationfrom = value;
            }
        }

        public int DifficultyTo {
            get {
                return difficultyto;
            }
            set {
                difficultyto = value;
            }
        }

        public int DifficultyFrom {
            get {
                return difficultyfrom;
            }
            set {
                difficultyfrom = value;
            }
        }        

        public int IntervalTypeID {
            get {
                return intervaltypeid;
            }
            set {
                intervaltypeid = value;
            }
        }

        public int IntervalSharingID {
            get {
                return intervalsharingid;
            }
            set {
                intervalsharingid = value;
            }
        }

        /// <summary>
        /// Null until a JSON array reply has been processed. A reply of another shape leaves the
        /// previous value in place.
        /// </summary>
        public SectionsProfileList FoundWorkouts {
            get {
                return foundWorkouts;
            }
        }

        protected override void OperationResult(System.Net.Json.JsonObject resultObject) {
            JsonArrayCollection array = resultObject as JsonArrayCollection;
            if(array == null) {
                return;
            }
            foundWorkouts = new SectionsProfileList();
            foreach(JsonObject o in array) {
                // The cast throws if an array element is not a JSON object, so every element must
                // be one. Each profile is parsed by SectionsProfile.LoadFromJsonApiResult.
                JsonObjectCollection workout = (JsonObjectCollection)o;
                SectionsProfile profile = SectionsProfile.LoadFromJsonApiResult(workout);
                foundWorkouts.Add(profile);
            }
        }

        protected override void SetUpParameters() {            
            // userid is always sent. Every other filter is sent only when it differs from its
            // unset default or passes the range checks below.
            this.parameters.Add(new OAuthBase.QueryParameter("userid",userID.ToString()));
            if(author != null) {
                this.parameters.Add(new OAuthBase.QueryParameter("createdby",author.ToString()));
            }
            if(name != null) {
                this.parameters.Add(new OAuthBase.QueryParameter("name",name.ToString()));
            }
            // Difficulty bounds are sent only above 1, and the upper bound only below 10.
            // DifficultyFrom 1 and DifficultyTo 10 therefore add no parameter, the same as the -1
            // default.
            if(difficultyfrom > 1) {
                this.parameters.Add(new OAuthBase.QueryParameter("difficultyfrom",difficultyfrom.ToString()));
            }
            if(difficultyto > 1 && difficultyto < 10) {
                this.parameters.Add(new OAuthBase.QueryParameter("difficultyto",difficultyto.ToString()));
            }
            // Duration bounds use -1 as unset, so 0 is sent as a real bound.
            if(durationfrom != -1) {
                this.parameters.Add(new OAuthBase.QueryParameter("durationfrom",durationfrom.ToString()));
            }
            if(durationto != -1) {
                this.parameters.Add(new OAuthBase.QueryParameter("durationto",durationto.ToString()));
            }
            // Boolean filters are sent as "1" only when true; false adds no parameter.
            if(video) {
                this.parameters.Add(new OAuthBase.QueryParameter("video","1"));
            }
            if(my) {
                this.parameters.Add(new OAuthBase.QueryParameter("my","1"));
            }
            if(certified) {
                this.parameters.Add(new OAuthBase.QueryParameter("certified","1"));
            }
            // Rating is sent only above 1 and is truncated toward zero: 3.7 is sent as "3" and 1.5
            // as "1".
            if(rating > 1) {
                this.parameters.Add(new OAuthBase.QueryParameter("rating",((int)rating).ToString()));
            }
            if(intervaltypeid != -1) {
                // The interval type is sent wrapped in brackets with spaces, so 5 becomes "[ 5 ]".
                string value = "[ " + intervaltypeid.ToString() + " ]";
                this.parameters.Add(new OAuthBase.QueryParameter("intervaltypeid",value));
            }            
        }

        protected override string HttpMethod {
            get {
                return "GET";
            }
        }

        protected override string MethodUrl {
            get {
                return Program.API_URL + "/interval/list";
            }
        }

        private int userID = -1;

        private int intervaltypeid = -1;
        private int intervalsharingid = -1;

        private int difficultyfrom = -1;
        private int difficultyto = -1;

        private int durationfrom = -1;
        private int durationto = -1;        

        private SectionsProfileList foundWorkouts = null;

        private string name = null;
        private string author = null;

        private bool video = false;
        private bool my = false;
        private double rating = 0;
        private bool certified = false;
    }
}
