// Stand-in for the maker's sync server: the OAuth 1.0 signed REST API under /api (routes,
// countries, workouts, social sign-in), answering {"r":{"data":...}} from the data folder.
// Every call must carry a valid HMAC-SHA1 signature of a known consumer and, but for
// /api/oauth/access-token, of a token this server gave out. See SyncService.cs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

namespace SyncServer
{
    public partial class SyncService
    {
        /// <summary>
        /// Consumer key and secret the program signs with (its placeholders).
        /// </summary>
        public const string ConsumerKey = "YOUR_CONSUMER_KEY";
        public const string ConsumerSecret = "YOUR_CONSUMER_SECRET";

        private readonly Dictionary<string, string> tokens = new Dictionary<string, string>();
        private readonly Random random = new Random();

        private void HandleApi(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            List<OAuthBase.QueryParameter> query = OAuthBase.GetQueryParameters(request.Url.Query);
            List<OAuthBase.QueryParameter> form = new List<OAuthBase.QueryParameter>();
            if (request.HasEntityBody && (request.ContentType ?? "").StartsWith("application/x-www-form-urlencoded"))
                form = OAuthBase.GetQueryParameters(ReadBody(request));

            string path = request.Url.AbsolutePath.Substring("/api".Length).TrimEnd('/');
            string tokenSecret;
            if (!Verify(request, query, form, path == "/oauth/access-token", out tokenSecret))
            {
                Reply(context, 401, "application/json", Encoding.UTF8.GetBytes("{\"r\":{\"error\":\"invalid signature\"}}"));
                return;
            }
            if (path == "/oauth/access-token")
            {
                string token, secret;
                lock (tokens)
                {
                    token = "t" + random.Next(100000, 999999) + tokens.Count;
                    secret = "s" + random.Next(100000, 999999);
                    tokens[token] = secret;
                }
                Reply(context, 200, "text/plain", Encoding.UTF8.GetBytes("oauth_token=" + token + "&oauth_token_secret=" + secret));
                return;
            }

            Dictionary<string, string> p = new Dictionary<string, string>();
            foreach (OAuthBase.QueryParameter q in query.Concat(form))
                if (!q.Name.StartsWith("oauth_"))
                    p[q.Name] = q.Value;
            JToken data;
            lock (storeLock)
                data = Api(request.HttpMethod, path, p);
            JObject reply = new JObject();
            reply["r"] = data == null ? new JObject(new JProperty("error", "refused")) : new JObject(new JProperty("data", data));
            Reply(context, 200, "application/json", Encoding.UTF8.GetBytes(reply.ToString(Newtonsoft.Json.Formatting.None)));
        }

        /// <summary>
        /// Checks the request's HMAC-SHA1 signature over its method, URL and parameters.
        /// </summary>
        private bool Verify(HttpListenerRequest request, List<OAuthBase.QueryParameter> query, List<OAuthBase.QueryParameter> form, bool tokenRequest, out string tokenSecret)
        {
            tokenSecret = "";
            List<OAuthBase.QueryParameter> all = query.Concat(form).ToList();
            OAuthBase.QueryParameter signature = all.FirstOrDefault(q => q.Name == "oauth_signature");
            OAuthBase.QueryParameter consumer = all.FirstOrDefault(q => q.Name == "oauth_consumer_key");
            OAuthBase.QueryParameter token = all.FirstOrDefault(q => q.Name == "oauth_token");
            if (signature == null || consumer == null || consumer.Value != ConsumerKey)
                return false;
            if (!tokenRequest)
            {
                lock (tokens)
                    if (token == null || !tokens.TryGetValue(token.Value, out tokenSecret))
                        return false;
            }
            all.Remove(signature);
            string expected = OAuthBase.ComputeSignature(request.HttpMethod, OAuthBase.NormalizeUrl(request.Url), all, ConsumerSecret, tokenSecret, OAuthBase.SignatureTypes.HMACSHA1);
            return expected == signature.Value;
        }

        private static string Get(Dictionary<string, string> p, string name)
        {
            string v;
            return p.TryGetValue(name, out v) ? v : null;
        }

        private static double? Number(Dictionary<string, string> p, string name)
        {
            string v = Get(p, name);
            double d;
            return v != null && double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : (double?)null;
        }

        private JToken Api(string method, string path, Dictionary<string, string> p)
        {
            switch (method + " " + path)
            {
                case "GET /utility/countries":
                    return Countries();
                case "GET /route/list":
                    return new JArray(RouteInfoObjects().Where(r => RouteMatches(r, p)));
                case "GET /route/enum":
                    {
                        HashSet<int> ids = new HashSet<int>(JArray.Parse(Get(p, "ids") ?? "[]").Select(i => (int)i));
                        return new JArray(RouteInfoObjects().Where(r => ids.Contains((int)r["id"])));
                    }
                case "GET /user/route/favourite":
                    {
                        string file = Path.Combine(Dir("favourites"), (Get(p, "userid") ?? "") + ".json");
                        HashSet<int> ids = new HashSet<int>(File.Exists(file) ? JArray.Parse(File.ReadAllText(file)).Select(i => (int)i) : new int[0]);
                        return new JArray(RouteInfoObjects().Where(r => ids.Contains((int)r["id"])));
                    }
                case "GET /user/interval/list":
                    {
                        int user = int.Parse(Get(p, "userid") ?? "-1", CultureInfo.InvariantCulture);
                        HashSet<int> linked = new HashSet<int>(Links().Where(l => l.Key == user).Select(l => l.Value));
                        return new JArray(Workouts().Where(w => linked.Contains((int)w["id"])));
                    }
                case "GET /interval/list":
                    return new JArray(Workouts().Where(w => WorkoutMatches(w, p)));
                case "POST /interval/detail":
                    return SaveWorkout(Get(p, "interval"), -1);
                case "PUT /interval/detail":
                    {
                        int id = int.Parse(Get(p, "intervalid") ?? "-1", CultureInfo.InvariantCulture);
                        if (!File.Exists(WorkoutPath(id)))
                            return null;
                        return SaveWorkout(Get(p, "interval"), id)["lastupdate"];
                    }
                case "POST /interval/link":
                case "DELETE /interval/link":
                    {
                        int user = int.Parse(Get(p, "userid") ?? "-1", CultureInfo.InvariantCulture);
                        int id = int.Parse(Get(p, "intervalid") ?? "-1", CultureInfo.InvariantCulture);
                        if (!File.Exists(WorkoutPath(id)))
                            return null;
                        List<KeyValuePair<int, int>> links = Links().Where(l => !(l.Key == user && l.Value == id)).ToList();
                        if (method == "POST")
                            links.Add(new KeyValuePair<int, int>(user, id));
                        File.WriteAllLines(Path.Combine(Dir("workouts"), "links.txt"), links.Select(l => l.Key + " " + l.Value).ToArray());
                        return true;
                    }
                case "POST /user/socials/initlogin":
                case "POST /user/socials/finishlogin":
                    // Social sign-in is refused.
                    return null;
            }
            return null;
        }

        #region Countries

        /// <summary>
        /// countries.json of the data folder; a short list is written there on first use.
        /// </summary>
        private JArray Countries()
        {
            string file = Path.Combine(data, "countries.json");
            if (!File.Exists(file))
            {
                JArray list = new JArray();
                foreach (string[] c in new[] { new[] { "CZ", "Czech Republic" }, new[] { "DE", "Germany" }, new[] { "AT", "Austria" },
                    new[] { "FR", "France" }, new[] { "IT", "Italy" }, new[] { "GB", "United Kingdom" }, new[] { "US", "United States" } })
                    list.Add(new JObject(new JProperty("gcode", c[0]), new JProperty("name", c[1])));
                File.WriteAllText(file, list.ToString());
            }
            return JArray.Parse(File.ReadAllText(file));
        }

        #endregion

        #region Routes

        private List<JObject> RouteInfoObjects()
        {
            List<JObject> list = new List<JObject>();
            string routes = Dir("routes");
            foreach (string dir in Directory.GetDirectories(routes))
            {
                string file = Path.Combine(dir, "info.json");
                if (File.Exists(file) && !File.Exists(Path.Combine(dir, "deactivated")))
                    list.Add(JObject.Parse(File.ReadAllText(file)));
            }
            return list.OrderBy(r => (int)r["id"]).ToList();
        }

        /// <summary>
        /// The route entries as the program's JSON library reads them.
        /// </summary>
        private IEnumerable<System.Net.Json.JsonObjectCollection> RouteInfos()
        {
            foreach (JObject o in RouteInfoObjects())
                yield return (System.Net.Json.JsonObjectCollection)new System.Net.Json.JsonTextParser().Parse(o.ToString());
        }

        private static double Value(JObject r, string name)
        {
            JToken t = r[name];
            return t == null || t.Type == JTokenType.Null ? 0 : (double)t;
        }

        /// <summary>
        /// The search of /route/list: name and owner contain the text, country code, video,
        /// sounds, ranges of slopes, length and climb, least rating, certified.
        /// </summary>
        private static bool RouteMatches(JObject r, Dictionary<string, string> p)
        {
            string name = Get(p, "name"), owner = Get(p, "owner"), country = Get(p, "countrycode");
            if (name != null && ((string)r["name"] ?? "").IndexOf(name, StringComparison.OrdinalIgnoreCase) < 0) return false;
            if (owner != null && ((string)r["owner"] ?? "").IndexOf(owner, StringComparison.OrdinalIgnoreCase) < 0) return false;
            if (country != null && !string.Equals((string)r["countrycode"], country, StringComparison.OrdinalIgnoreCase)) return false;
            if (Get(p, "video") == "1" && string.IsNullOrEmpty((string)r["video"])) return false;
            if (Get(p, "sounds") == "1" && !((bool?)r["sounds"] ?? false)) return false;
            if (Get(p, "certification") != null && (string)r["certification"] != Get(p, "certification")) return false;
            string[][] ranges = { new[] { "avgslope", "avgslopefrom", "avgslopeto" }, new[] { "maxslope", "maxslopefrom", "maxslopeto" },
                new[] { "length", "lengthfrom", "lengthto" }, new[] { "upclimb", "climbfrom", "climbto" } };
            foreach (string[] range in ranges)
            {
                double v = Value(r, range[0]);
                double? from = Number(p, range[1]), to = Number(p, range[2]);
                if ((from.HasValue && v < from.Value) || (to.HasValue && v > to.Value)) return false;
            }
            double? rating = Number(p, "rating");
            if (rating.HasValue && Value(r, "rating") < rating.Value) return false;
            return true;
        }

        #endregion

        #region Workouts

        private string WorkoutPath(int id)
        {
            return Path.Combine(Dir("workouts"), id.ToString(CultureInfo.InvariantCulture) + ".json");
        }

        private List<JObject> Workouts()
        {
            return Directory.GetFiles(Dir("workouts"), "*.json").Select(f => JObject.Parse(File.ReadAllText(f)))
                .OrderBy(w => (int)w["id"]).ToList();
        }

        private List<KeyValuePair<int, int>> Links()
        {
            string file = Path.Combine(Dir("workouts"), "links.txt");
            if (!File.Exists(file))
                return new List<KeyValuePair<int, int>>();
            return File.ReadAllLines(file).Where(l => l.Trim().Length > 0).Select(l => l.Split(' '))
                .Select(l => new KeyValuePair<int, int>(int.Parse(l[0]), int.Parse(l[1]))).ToList();
        }

        private long lastUpdate = 0;

        /// <summary>
        /// Keeps a workout sent as JSON under a new id (id -1) or its own, with a new lastupdate
        /// stamp (milliseconds since 1970, rising); a new workout is linked to its user.
        /// </summary>
        private JObject SaveWorkout(string json, int id)
        {
            if (string.IsNullOrEmpty(json))
                return null;
            JObject w = JObject.Parse(json);
            bool created = id < 0;
            if (created)
                id = NextID(Dir("workouts"));
            long now = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
            lastUpdate = Math.Max(now, lastUpdate + 1);
            w["id"] = id;
            w["lastupdate"] = lastUpdate;
            File.WriteAllText(WorkoutPath(id), w.ToString());
            if (created && w["userid"] != null)
                File.AppendAllText(Path.Combine(Dir("workouts"), "links.txt"), (int)w["userid"] + " " + id + Environment.NewLine);
            return new JObject(new JProperty("id", id), new JProperty("lastupdate", lastUpdate));
        }

        /// <summary>
        /// The search of /interval/list: name and author contain the text, my (the user's
        /// linked workouts), interval types (a list "[ 1 ]" or one number), ranges of duration
        /// (seconds, the sum of the segments) and difficulty, video, certified, least rating.
        /// </summary>
        private bool WorkoutMatches(JObject w, Dictionary<string, string> p)
        {
            string name = Get(p, "name"), author = Get(p, "createdby");
            if (name != null && ((string)w["name"] ?? "").IndexOf(name, StringComparison.OrdinalIgnoreCase) < 0) return false;
            if (author != null && ((string)w["username"] ?? "").IndexOf(author, StringComparison.OrdinalIgnoreCase) < 0) return false;
            string types = Get(p, "intervaltypeid");
            if (types != null && !types.Trim('[', ']', ' ').Split(',').Select(t => t.Trim()).Contains(Value(w, "intervaltypeid").ToString(CultureInfo.InvariantCulture))) return false;
            double duration = (w["segments"] as JArray ?? new JArray()).Sum(s => Value((JObject)s, "duration"));
            double? from = Number(p, "durationfrom"), to = Number(p, "durationto");
            if ((from.HasValue && duration < from.Value) || (to.HasValue && duration > to.Value)) return false;
            from = Number(p, "difficultyfrom");
            to = Number(p, "difficultyto");
            if ((from.HasValue && Value(w, "difficulty") < from.Value) || (to.HasValue && Value(w, "difficulty") > to.Value)) return false;
            if (Get(p, "video") == "1" && Value(w, "videobrandid") <= 0 && string.IsNullOrEmpty((string)w["download"])) return false;
            if (Get(p, "certified") == "1" && Value(w, "certified") != 1) return false;
            double? rating = Number(p, "rating");
            if (rating.HasValue && Value(w, "rating") < rating.Value) return false;
            if (Get(p, "my") == "1")
            {
                int user = int.Parse(Get(p, "userid") ?? "-1", CultureInfo.InvariantCulture);
                if (!Links().Any(l => l.Key == user && l.Value == (int)w["id"])) return false;
            }
            return true;
        }

        #endregion
    }
}
