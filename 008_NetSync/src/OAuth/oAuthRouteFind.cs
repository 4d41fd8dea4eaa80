/*
 * Searches routes with a GET to the route list endpoint and sends only the filters that differ
 * from their defaults. Each filter has a sentinel meaning unset: null for strings, false for
 * flags, Double.MinValue for lower bounds, Double.MaxValue for upper bounds, and a rating not
 * above 1. Each object of a JSON array reply is parsed into a TrackNetInfo and appended to a
 * single TrackNetManager created with the operation.
 */
using System;
using Data.Track;
using System.Net.Json;
using System.Globalization;

namespace NetSync.OAuth
{
    public class oAuthRouteFind : OAuthOperation
    {
        private string routeName = null;
        private string author = null;
        private string geCode = null;
        private bool videoRoute = false;
        private bool sounds = false;
        /// <summary>
        /// Lower bounds default to the smallest double and upper bounds to the largest, and
        /// SetUpParameters treats both as unset.
        /// </summary>
        private double avgSlopFrom = Double.MinValue;
        private double avgSlopTo = Double.MaxValue;
        private double maxSlopFrom = Double.MinValue;
        private double maxSlopTo = Double.MaxValue;
        private double LengthFrom = Double.MinValue;
        private double LengthTo = Double.MaxValue;
        private double ascentFrom = Double.MinValue;
        private double ascentTo = Double.MaxValue;
        /// <summary>
        /// -1 means no rating filter; SetUpParameters only sends values above 1.
        /// </summary>
        private int rating = -1;
        private bool certificated = false;
        /// <summary>
        /// Created once per operation object, so the results of repeated runs accumulate in it.
        /// </summary>
        private TrackNetManager result = new TrackNetManager();

        public TrackNetManager FoundRoutes
        {
            get
            {
                return this.result;
            }
        }



        /// <summary>
        /// Replies that are not a JSON array leave the accumulated result untouched.
        /// </summary>
        protected override void OperationResult(JsonObject resultObject)
        {
            JsonArrayCollection arrayCollection = resultObject as JsonArrayCollection;
            if (arrayCollection == null)
                return;
            foreach (JsonObject o in arrayCollection)
            {
                // The cast throws if an array element is not an object collection.
                JsonObjectCollection oc = (JsonObjectCollection)o;
                TrackNetInfo t = TrackNetInfo.LoadFromJsonApiResult(oc);
                this.result.Tracks.Add(t);
            }
        }


        public bool FilterContainsVideo
        {
            set
            {
                this.videoRoute = value;
            }
            get
            {
                return this.videoRoute;
            }
        }

        public bool FilterContainsSounds
        {
            set
            {
                this.sounds = value;
            }
            get
            {
                return this.sounds;
            }
        }

        public double FilterMaxSlopeFrom
        {
            set
            {
                this.maxSlopFrom = value;
            }
            get
            {
                return this.maxSlopFrom;
            }
        }

        public double FilterMaxSlopeTo
        {
            set
            {
                this.maxSlopTo = value;
            }
            get
            {
                return this.maxSlopTo;
            }
        }

        public bool FilterCertificated
        {
            set
            {
                this.certificated = value;
            }
            get
            {
                return this.certificated;
            }
        }

        public double FilterAvgSlopeFrom
        {
            set
            {
                this.avgSlopFrom = value;
            }
            get
            {
                return this.avgSlopFrom;
            }
        }

        public double FilterAvgSlopeTo
        {
            set
            {
                this.avgSlopTo = value;
            }
            get
            {
                return this.avgSlopTo;
            }
        }

        public double FilterLegthFrom
        {
            set
            {
                this.LengthFrom = value;
            }
            get
            {
                return this.LengthFrom;
            }
        }

        public double FilterLegthTo
        {
            set
            {
                this.LengthTo = value;
            }
            get
            {
                return this.LengthTo;
            }
        }

        public double FilterAscentFrom
        {
            set
            {
                this.ascentFrom = value;
            }
            get
            {
                return this.ascentFrom;
            }
        }

        public double FilterAscentTo
        {
            set
            {
                this.ascentTo = value;
            }
            get
            {
                return this.ascentTo;
            }
        }

        public string FilterName
        {
            set
            {
                this.routeName = value;
            }
            get
            {
                return this.routeName;
            }
        }

        public string FilterCountryGECode
        {
            set
            {
                geCode = value;
            }
            get
            {
                return this.geCode;
            }
        }

        public string FilterAuthor
        {
            set
            {
                this.author = value;
            }
            get
            {
                return this.author;
            }
        }

        public int FilterRating
        {
            set
            {
                this.rating = value;
            }
            get
            {
                return this.rating;
            }
        }

        /// <summary>
        /// Builds the query from the filters and omits every filter still at its sentinel. Numbers
        /// use the invariant culture, so the decimal separator is a dot whatever the program
        /// culture.
        /// </summary>
        protected override void SetUpParameters()
        {
            if (this.routeName != null)
                this.parameters.Add(new OAuthBase.QueryParameter("name", this.routeName));

            if (this.author != null)
                this.parameters.Add(new OAuthBase.QueryParameter("owner", this.author));

            if (this.geCode != null)
                this.parameters.Add(new OAuthBase.QueryParameter("countrycode", this.geCode));

            // Video and sounds are only ever sent as 1; false sends nothing, so a search cannot
            // ask for routes without them.
            if (this.videoRoute)
                this.parameters.Add(new OAuthBase.QueryParameter("video", "1"));

            if (this.sounds)
                this.parameters.Add(new OAuthBase.QueryParameter("sounds", "1"));

            // Slopes are sent with two decimals, so 3.456 becomes 3.46.
            if (this.avgSlopFrom > Double.MinValue)
                this.parameters.Add(new OAuthBase.QueryParameter("avgslopefrom", avgSlopFrom.ToString("0.00", CultureInfo.InvariantCulture)));

            if (this.maxSlopFrom > Double.MinValue)
                this.parameters.Add(new OAuthBase.QueryParameter("maxslopefrom", maxSlopFrom.ToString("0.00", CultureInfo.InvariantCulture)));
            
            // Length and ascent are rounded to whole numbers, so 1234.7 becomes 1235.
            if(this.LengthFrom>Double.MinValue)
                this.parameters.Add(new OAuthBase.QueryParameter("lengthfrom", LengthFrom.ToString("0", CultureInfo.InvariantCulture)));
            
            if (this.ascentFrom > Double.MinValue)
                this.parameters.Add(new OAuthBase.QueryParameter("climbfrom", ascentFrom.ToString("0", CultureInfo.InvariantCulture)));
            
            if (this.avgSlopTo < Double.MaxValue)
                this.parameters.Add(new OAuthBase.QueryParameter("avgslopeto", avgSlopTo.ToString("0.00", CultureInfo.InvariantCulture)));

            if (this.maxSlopTo < Double.MaxValue)
                this.parameters.Add(new OAuthBase.QueryParameter("maxslopeto", maxSlopTo.ToString("0.00", CultureInfo.InvariantCulture)));
            
            if(this.LengthTo<Double.MaxValue)
                this.parameters.Add(new OAuthBase.QueryParameter("lengthto", LengthTo.ToString("0", CultureInfo.InvariantCulture)));
            
            if (this.ascentTo < Double.MaxValue)
                this.parameters.Add(new OAuthBase.QueryParameter("climbto", ascentTo.ToString("0", CultureInfo.InvariantCulture)));

            // Ratings of 0 and 1 are dropped like the -1 default, while 2 is sent as rating=2.
            if ((this.rating > 1))
                this.parameters.Add(new OAuthBase.QueryParameter("rating", this.rating.ToString(CultureInfo.InvariantCulture)));

            // A certified-only search sends certification=certified; otherwise no certification
            // parameter is sent.
            if (this.certificated)
                this.parameters.Add(new OAuthBase.QueryParameter("certification", "certified"));

        }

        protected override string HttpMethod
        {
            get { return "GET"; }
        }

        protected override string MethodUrl
        {
            get { return Program.API_URL + "/route/list"; }
        }

    }
}
