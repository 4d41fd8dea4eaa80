// Stand-in for the maker's sync server: the SOAP 1.1 operations of the web service
// RENVEVIAService (document/literal, namespace http://tempuri.org/), answered from the data
// folder. See SyncService.cs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace SyncServer
{
    public partial class SyncService
    {
        private static readonly XNamespace Tns = "http://tempuri.org/";
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Xsi = "http://www.w3.org/2001/XMLSchema-instance";

        /// <summary>
        /// Arguments of one call, by name; a missing or nil element reads as null.
        /// </summary>
        private class Args
        {
            private readonly Dictionary<string, XElement> values = new Dictionary<string, XElement>();

            public Args(XElement call)
            {
                foreach (XElement e in call.Elements())
                    values[e.Name.LocalName] = e;
            }

            public string Str(string name)
            {
                XElement e;
                if (!values.TryGetValue(name, out e) || (string)e.Attribute(Xsi + "nil") == "true")
                    return null;
                return e.Value;
            }

            public int Int(string name)
            {
                string s = Str(name);
                return s == null ? 0 : int.Parse(s, CultureInfo.InvariantCulture);
            }

            public long Long(string name)
            {
                string s = Str(name);
                return s == null ? 0 : long.Parse(s, CultureInfo.InvariantCulture);
            }

            public byte[] Bytes(string name)
            {
                string s = Str(name);
                return s == null ? new byte[0] : Convert.FromBase64String(s);
            }
        }

        private void HandleSoap(System.Net.HttpListenerContext context)
        {
            XDocument request = XDocument.Parse(ReadBody(context.Request));
            XElement call = request.Root.Element(Soap + "Body").Elements().First();
            string op = call.Name.LocalName;
            Args a = new Args(call);
            object result;
            lock (storeLock)
                result = Call(op, a);
            XElement response = new XElement(Tns + (op + "Response"));
            if (result != null)
                response.Add(ToXml(Tns + (op + "Result"), result));
            XDocument envelope = new XDocument(new XDeclaration("1.0", "utf-8", null),
                new XElement(Soap + "Envelope",
                    new XAttribute(XNamespace.Xmlns + "soap", Soap),
                    new XAttribute(XNamespace.Xmlns + "xsi", Xsi),
                    new XElement(Soap + "Body", response)));
            StringBuilder sb = new StringBuilder();
            using (StringWriter w = new Utf8Writer(sb))
                envelope.Save(w);
            Reply(context, 200, "text/xml; charset=utf-8", Encoding.UTF8.GetBytes(sb.ToString()));
        }

        private class Utf8Writer : StringWriter
        {
            public Utf8Writer(StringBuilder sb) : base(sb, CultureInfo.InvariantCulture) { }
            public override Encoding Encoding { get { return Encoding.UTF8; } }
        }

        /// <summary>
        /// A result as the element the proxy reads: simple values as text, arrays as repeated
        /// elements of the item type, result classes (dictionaries here) as child elements.
        /// </summary>
        private static XElement ToXml(XName name, object value)
        {
            XElement e = new XElement(name);
            if (value is byte[])
                e.Value = Convert.ToBase64String((byte[])value);
            else if (value is bool)
                e.Value = (bool)value ? "true" : "false";
            else if (value is DateTime)
                e.Value = XmlConvert.ToString((DateTime)value, XmlDateTimeSerializationMode.RoundtripKind);
            else if (value is IFormattable)
                e.Value = ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
            else if (value is string)
                e.Value = (string)value;
            else if (value is Record)
            {
                foreach (KeyValuePair<string, object> f in (Record)value)
                    if (f.Value != null)
                        e.Add(ToXml(Tns + f.Key, f.Value));
            }
            else if (value is RecordList)
            {
                RecordList l = (RecordList)value;
                foreach (Record r in l)
                    e.Add(ToXml(Tns + l.ItemName, r));
            }
            return e;
        }

        /// <summary>
        /// Fields of a result class, in order.
        /// </summary>
        private class Record : List<KeyValuePair<string, object>>
        {
            public void Add(string name, object value)
            {
                Add(new KeyValuePair<string, object>(name, value));
            }
        }

        private class RecordList : List<Record>
        {
            public string ItemName;
        }

        private object Call(string op, Args a)
        {
            switch (op)
            {
                case "Certification":
                    return Certification();
                case "DeactivateLicence":
                    return false;
                case "UpgradeToSubscription":
                    return false;
                case "GetLicenceExtendingInfo":
                    return a.Int("logNumber") < 1 ? null : new Record { { "TestLicence", false },
                        { "Price6_czk", 0f }, { "Price6_eur", 0f }, { "Price12_czk", 0f }, { "Price12_eur", 0f }, { "Price24_czk", 0f }, { "Price24_eur", 0f } };
                case "GetServerTimeUTC":
                    return DateTime.UtcNow;
                case "UploadRecordData":
                    return UploadRecordData(a);
                case "DownloadRecordData":
                    return DownloadRecordData(a);
                case "UploadUserSync":
                    return UploadUserSync(a);
                case "DownloadUser":
                    return DownloadUser(a);
                case "UsersListUpdate":
                    return UsersListUpdate(a);
                case "FindUser":
                    return FindUser(a);
                case "GetTrackData":
                    return GetTrackData(a);
                case "GetTrackFilePart":
                    return GetTrackFilePart(a);
                case "SetTrackData":
                    return SetTrackData(a);
                case "SetTrackFilePart":
                    return SetTrackFilePart(a);
                case "StopUploading":
                    return a.Int("logNumber") < 1 ? -1 : (Directory.Exists(RouteDir(a.Int("trackGID"))) ? 0 : -2);
                case "GetRoutesList":
                    return GetRoutesList(a);
                case "UpdateTrackList":
                    return a.Int("logNumber") >= 1;
                case "GetTrackRecordList":
                    return GetTrackRecordList(a);
                case "ImportTrackFromRecord":
                    return -1;
                case "GeometryReconstruction":
                case "TracksReconstruction":
                    return null;
                case "GetUpdateSegment":
                    string update = Path.Combine(Dir("updates"), a.Int("updateID") + ".bin");
                    return File.Exists(update) ? ReadSegment(update, a.Int("segment")) : new byte[0];
                case "CreateNetRide":
                    return CreateNetRide(a);
                case "ConnectToRide":
                    return a.Int("logNumber") < 1 ? -4 : (File.Exists(RidePath(a.Str("ride"))) ? 0 : -1);
                case "DisconnectFromRide":
                    return a.Int("logNumber") < 1 ? -4 : (MergeRiders(a.Str("ride"), false) != null ? 0 : -1);
                case "DeactivateRide":
                    return DeactivateRide(a);
                case "RefreshRideData":
                    return a.Int("logNumber") >= 1 ? MergeRiders(a.Str("ride"), true) : null;
                case "GetProfileRidesList":
                    return GetProfileRidesList(a);
            }
            throw new InvalidOperationException("unknown operation " + op);
        }

        #region Licence

        /// <summary>
        /// The licence check always refuses (activation refused, -12); no log number is given.
        /// </summary>
        private static Record Certification()
        {
            return new Record { { "ReturnCode", -12 }, { "LogID", -1 }, { "minGeVersion", null }, { "PCRunningDays", 0 },
                { "ExpireDate", DateTime.MinValue }, { "ActualVersion", 0 }, { "UpdateInfo", null }, { "UpdateSize", 0L },
                { "CriticalUpate", false }, { "UpdateID", -1 } };
        }

        #endregion

        #region Records

        private static Record UploadResult(int code, int id)
        {
            return new Record { { "returnCode", code }, { "returnID", id } };
        }

        /// <summary>
        /// Segments of a record file; the first (part 0) opens a new part. The answer is 1 with
        /// the part ID while bytes are missing, 0 once the record is whole.
        /// </summary>
        private Record UploadRecordData(Args a)
        {
            if (a.Int("logNumber") < 1)
                return UploadResult(-1, 0);
            XElement user = LoadUser(a.Str("userName"));
            if (user == null)
                return UploadResult(-6, 0);
            if ((string)user.Element("Password") != a.Str("password"))
                return UploadResult(-4, 0);
            string folder = Dir("records");
            int partID = a.Int("partID");
            int segment = a.Int("segmentIndex");
            if (partID <= 0)
            {
                if (segment != 0)
                    return UploadResult(-7, 0);
                partID = NextID(folder);
            }
            string part = Path.Combine(folder, partID + ".part");
            if (segment > 0 && !File.Exists(part))
                return UploadResult(-7, 0);
            byte[] bytes = a.Bytes("data");
            long length = WriteSegment(part, segment, bytes);
            if (length < a.Long("fileLength"))
                return UploadResult(1, partID);
            string record = Path.Combine(folder, partID + ".xml");
            File.Delete(record);
            File.Move(part, record);
            return UploadResult(0, partID);
        }

        private Record DownloadRecordData(Args a)
        {
            string record = Path.Combine(Dir("records"), a.Int("phaseID") + ".xml");
            if (a.Int("logNumber") < 1)
                return new Record { { "totalSize", 0L }, { "returnCode", -1 } };
            if (!File.Exists(record))
                return new Record { { "totalSize", 0L }, { "returnCode", -2 } };
            return new Record { { "data", ReadSegment(record, a.Int("segment")) }, { "totalSize", new FileInfo(record).Length }, { "returnCode", 0 } };
        }

        #endregion

        #region Users

        private string UserPath(string name)
        {
            return SafeName(name) ? Path.Combine(Dir("users"), name + ".xml") : null;
        }

        private XElement LoadUser(string name)
        {
            string p = UserPath(name);
            return p != null && File.Exists(p) ? XElement.Load(p) : null;
        }

        /// <summary>
        /// Keeps the user; a user without a GID gets the next one. Answers the time of the change.
        /// </summary>
        private object UploadUserSync(Args a)
        {
            if (a.Int("logNumber") < 1)
                return DateTime.MinValue;
            XElement user = XElement.Parse(a.Str("user"));
            string path = UserPath((string)user.Element("UserName"));
            if (path == null)
                return DateTime.MinValue;
            XElement gid = user.Element("GID");
            if (gid == null || (int)gid <= 0)
            {
                int max = 0;
                foreach (string f in Directory.GetFiles(Dir("users"), "*.xml"))
                    max = Math.Max(max, (int?)XElement.Load(f).Element("GID") ?? 0);
                XElement old = File.Exists(path) ? XElement.Load(path) : null;
                int given = old != null && (int?)old.Element("GID") > 0 ? (int)old.Element("GID") : max + 1;
                if (gid == null)
                    user.Add(new XElement("GID", given));
                else
                    gid.Value = given.ToString(CultureInfo.InvariantCulture);
            }
            DateTime now = new DateTime(DateTime.UtcNow.Ticks / TimeSpan.TicksPerSecond * TimeSpan.TicksPerSecond, DateTimeKind.Utc);
            if (user.Element("LastChange") != null)
                user.Element("LastChange").Value = XmlConvert.ToString(now, XmlDateTimeSerializationMode.RoundtripKind);
            user.Save(path);
            return now;
        }

        /// <summary>
        /// The user as kept, "deactivated" for one marked so, nothing for an unknown one.
        /// </summary>
        private string DownloadUser(Args a)
        {
            if (a.Int("logNumber") < 1)
                return null;
            string path = UserPath(a.Str("userName"));
            if (path == null || !File.Exists(path))
                return null;
            // A rider asked for by name and password (an account added on a computer) must give
            // the account's password; the update of a known rider gives none.
            string password = a.Str("password");
            if (password != null && (string)XElement.Load(path).Element("Password") != password)
                return null;
            if (File.Exists(Path.ChangeExtension(path, ".deactivated")))
                return "deactivated";
            return File.ReadAllText(path);
        }

        /// <summary>
        /// Gives back the list with each user's time of change here (NET); a user unknown here
        /// gets none, so the program uploads it.
        /// </summary>
        private string UsersListUpdate(Args a)
        {
            if (a.Int("logNumber") < 1)
                return null;
            XDocument list = XDocument.Parse(a.Str("list"));
            foreach (XElement info in list.Root.Elements())
            {
                XElement user = LoadUser((string)info.Attribute("GIDS"));
                XElement change = user == null ? null : user.Element("LastChange");
                info.SetAttributeValue("NET", change == null
                    ? XmlConvert.ToString(DateTime.MinValue, XmlDateTimeSerializationMode.RoundtripKind)
                    : change.Value);
            }
            return list.ToString();
        }

        private RecordList FindUser(Args a)
        {
            RecordList result = new RecordList { ItemName = "FindUsersResult" };
            if (a.Int("logNumber") < 1)
                return result;
            string[] keys = { "UserName", "LastName", "FirstName", "Team", "City" };
            string[] args = { "userName", "lastName", "firstName", "team", "city" };
            foreach (string f in Directory.GetFiles(Dir("users"), "*.xml"))
            {
                XElement u = XElement.Load(f);
                bool match = true;
                for (int i = 0; i < keys.Length; i++)
                {
                    string want = a.Str(args[i]);
                    if (!string.IsNullOrEmpty(want) && ((string)u.Element(keys[i]) ?? "").IndexOf(want, StringComparison.OrdinalIgnoreCase) < 0)
                        match = false;
                }
                if (a.Int("country") > 0 && (int?)u.Element("Country") != a.Int("country"))
                    match = false;
                if (!match)
                    continue;
                result.Add(new Record { { "GID", (int?)u.Element("GID") ?? -1 }, { "UserName", (string)u.Element("UserName") },
                    { "FirstName", (string)u.Element("FirstName") }, { "LastName", (string)u.Element("LastName") },
                    { "Team", (string)u.Element("Team") }, { "City", (string)u.Element("City") }, { "Country", ((int?)u.Element("Country") ?? 0).ToString() } });
            }
            return result;
        }

        #endregion

        #region Routes

        private string RouteDir(int gid)
        {
            return Path.Combine(data, "routes", gid.ToString(CultureInfo.InvariantCulture));
        }

        private static string PartFolder(int partType)
        {
            return partType == 0 ? "images" : (partType == 1 ? "sounds" : "video");
        }

        /// <summary>
        /// The route's XML; "deactivated" or "locked" for a route marked so; nothing for an
        /// unknown one.
        /// </summary>
        private string GetTrackData(Args a)
        {
            if (a.Int("logNumber") < 1)
                return null;
            string dir = RouteDir(a.Int("trackGID"));
            if (!File.Exists(Path.Combine(dir, "route.xml")))
                return null;
            if (File.Exists(Path.Combine(dir, "deactivated")))
                return "deactivated";
            if (File.Exists(Path.Combine(dir, "locked")))
                return "locked";
            return File.ReadAllText(Path.Combine(dir, "route.xml"));
        }

        private static long FolderSize(string dir)
        {
            long size = 0;
            foreach (string f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
                size += new FileInfo(f).Length;
            return size;
        }

        /// <summary>
        /// One segment of a route's image, sound or video, with the file's and the route's size.
        /// </summary>
        private Record GetTrackFilePart(Args a)
        {
            int code;
            string dir = RouteDir(a.Int("trackGID"));
            string name = a.Str("partName");
            string file = SafeName(name) ? Path.Combine(dir, PartFolder(a.Int("partType")), name) : null;
            if (a.Int("logNumber") < 1)
                code = -1;
            else if (!File.Exists(Path.Combine(dir, "route.xml")))
                code = -6;
            else if (File.Exists(Path.Combine(dir, "deactivated")))
                code = -8;
            else if (File.Exists(Path.Combine(dir, "locked")))
                code = -7;
            else if (file == null || !File.Exists(file))
                code = -2;
            else
                return new Record { { "ResultCode", 0 }, { "TotalSize", new FileInfo(file).Length }, { "TrackSize", FolderSize(dir) },
                    { "Data", ReadSegment(file, a.Int("segment")) } };
            return new Record { { "ResultCode", code }, { "TotalSize", 0L }, { "TrackSize", 0L } };
        }

        /// <summary>
        /// Keeps an uploaded route under its GID (a new one for a route without). Answers 2 when
        /// the video is wanted too, else 1; the files follow with SetTrackFilePart.
        /// </summary>
        private Record SetTrackData(Args a)
        {
            Record fail = new Record { { "TrackID", -1 }, { "TrackCurVersion", -1 }, { "CountryID", -1 } };
            if (a.Int("logNumber") < 1)
            {
                fail.Add("returnCode", -1);
                return fail;
            }
            XElement route;
            try
            {
                route = XElement.Parse(a.Str("track"));
            }
            catch (XmlException)
            {
                fail.Add("returnCode", -2);
                return fail;
            }
            int gid = (int?)route.Element("GID") ?? -1;
            Directory.CreateDirectory(Path.Combine(data, "routes"));
            if (gid <= 0 || !Directory.Exists(RouteDir(gid)))
                gid = gid > 0 ? gid : NextID(Path.Combine(data, "routes"));
            string dir = RouteDir(gid);
            Directory.CreateDirectory(dir);
            if (route.Element("GID") == null)
                route.Add(new XElement("GID", gid));
            else
                route.Element("GID").Value = gid.ToString(CultureInfo.InvariantCulture);
            route.Save(Path.Combine(dir, "route.xml"));
            int version = 1;
            string versionFile = Path.Combine(dir, "version");
            if (File.Exists(versionFile))
                version = int.Parse(File.ReadAllText(versionFile)) + 1;
            File.WriteAllText(versionFile, version.ToString(CultureInfo.InvariantCulture));
            long videoSize = a.Long("videoSize");
            string video = (string)route.Element("Video");
            WriteRouteInfo(gid, (string)route.Element("Name") ?? "", version, string.IsNullOrEmpty(video) ? 0 : videoSize,
                route.Descendants("Sound").Any(s => !string.IsNullOrEmpty(s.Value)), Data.Track.Track.LoadFromString(route.ToString(), false));
            return new Record { { "TrackID", gid }, { "TrackCurVersion", version }, { "CountryID", 0 },
                { "returnCode", !string.IsNullOrEmpty(video) && videoSize > 0 ? 2 : 1 } };
        }

        /// <summary>
        /// Writes a segment of a route file. Answers 0 while the file is incomplete, 1 when it is
        /// whole and other files are missing, 2 when the route has all its files.
        /// </summary>
        private int SetTrackFilePart(Args a)
        {
            if (a.Int("logNumber") < 1)
                return -1;
            int gid = a.Int("trackID");
            string dir = RouteDir(gid);
            string name = a.Str("fileName");
            if (!File.Exists(Path.Combine(dir, "route.xml")))
                return -3;
            if (!SafeName(name))
                return -2;
            string folder = Path.Combine(dir, PartFolder(a.Int("partType")));
            Directory.CreateDirectory(folder);
            long length = WriteSegment(Path.Combine(folder, name), a.Int("segment"), a.Bytes("data"));
            if (length < a.Long("fileLength"))
                return 0;
            XElement route = XElement.Load(Path.Combine(dir, "route.xml"));
            List<string> needed = new List<string>();
            foreach (XElement i in route.Descendants("Image"))
                if (!string.IsNullOrEmpty(i.Value)) needed.Add(Path.Combine(dir, "images", i.Value));
            foreach (XElement s in route.Descendants("Sound"))
                if (!string.IsNullOrEmpty(s.Value)) needed.Add(Path.Combine(dir, "sounds", s.Value));
            string video = (string)route.Element("Video");
            if (!string.IsNullOrEmpty(video) && File.Exists(Path.Combine(dir, "info.json")) && File.ReadAllText(Path.Combine(dir, "info.json")).Contains("\"videosize\""))
                needed.Add(Path.Combine(dir, "video", video));
            return needed.All(File.Exists) ? 2 : 1;
        }

        /// <summary>
        /// The list entry of a route kept by SetTrackData (what the REST API answers), with what
        /// the route list and its filters read from the route's points: length (m), climb (m),
        /// the steepest and the mean slope (%), place, difficulty, ergo and owner.
        /// </summary>
        private void WriteRouteInfo(int gid, string name, int version, long videoSize, bool sounds, Data.Track.Track track)
        {
            Newtonsoft.Json.Linq.JObject info = new Newtonsoft.Json.Linq.JObject();
            string file = Path.Combine(RouteDir(gid), "info.json");
            if (File.Exists(file))
                info = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(file));
            info["id"] = gid;
            info["name"] = name;
            info["version"] = version;
            info["sounds"] = sounds;
            if (track != null)
            {
                Data.Track.AltitudePointsList points = track.AltitudePoints;
                double maxSlope = 0;
                for (int i = 1; i < points.Count; i++)
                    maxSlope = Math.Max(maxSlope, Data.Utils.GetSlopeValue(points[i - 1].Distance, points[i].Distance, points[i - 1].Altitude, points[i].Altitude));
                info["length"] = Math.Round(track.Distance, 1);
                info["upclimb"] = Math.Round(track.Ascent, 1);
                info["maxslope"] = Math.Round(maxSlope, 2);
                info["avgslope"] = points.Count < 2 || track.Distance <= 0 ? 0 : Math.Round((points[points.Count - 1].Altitude - points[0].Altitude) / track.Distance * 100, 2);
                info["location"] = new Newtonsoft.Json.Linq.JObject(new Newtonsoft.Json.Linq.JProperty("latitude", track.Latitude), new Newtonsoft.Json.Linq.JProperty("longitude", track.Longitude));
                info["difficulty"] = (int)track.Difficulty;
                info["ergo"] = track.ErgoTrack;
                info["ownerid"] = track.UserOwnerGID;
                foreach (string f in Directory.GetFiles(Dir("users"), "*.xml"))
                {
                    XElement u = XElement.Load(f);
                    if ((int?)u.Element("GID") == track.UserOwnerGID)
                        info["owner"] = (string)u.Element("UserName");
                }
            }
            if (videoSize > 0)
            {
                info["videosize"] = videoSize;
                info["video"] = BaseUrl + "/video/" + gid;
            }
            File.WriteAllText(file, info.ToString());
        }

        /// <summary>
        /// All route entries as the program's route list (TrackNetManager XML), in segments.
        /// </summary>
        private Record GetRoutesList(Args a)
        {
            if (a.Int("logNumber") < 1)
                return new Record { { "resultCode", -1 }, { "segmentPos", 0 }, { "segmentCount", 0 } };
            Data.Track.TrackNetManager list = new Data.Track.TrackNetManager();
            foreach (System.Net.Json.JsonObjectCollection info in RouteInfos())
                list.Tracks.Add(Data.Track.TrackNetInfo.LoadFromJsonApiResult(info));
            string file = Path.Combine(Dir("lists"), "routes.xml");
            File.WriteAllText(file, list.SaveToString(), Encoding.UTF8);
            int segment = a.Int("segment");
            int count = (int)Math.Max(1, (new FileInfo(file).Length + SegmentSize - 1) / SegmentSize);
            return new Record { { "resultCode", 1 }, { "segmentPos", segment }, { "segmentCount", count }, { "data", ReadSegment(file, segment) } };
        }

        private string GetTrackRecordList(Args a)
        {
            string file = Path.Combine(RouteDir(a.Int("trackGID")), "results.xml");
            return a.Int("logNumber") >= 1 && File.Exists(file) ? File.ReadAllText(file) : null;
        }

        #endregion

        #region Group rides

        private string RidePath(string rideXml)
        {
            int id = -1;
            try
            {
                id = (int?)XElement.Parse(rideXml).Element("ID") ?? -1;
            }
            catch (XmlException)
            {
            }
            return Path.Combine(Dir("rides"), id + ".xml");
        }

        private int CreateNetRide(Args a)
        {
            if (a.Int("logNumber") < 1)
                return -1;
            XElement ride = XElement.Parse(a.Str("ride"));
            int id = NextID(Dir("rides"));
            if (ride.Element("ID") == null)
                ride.Add(new XElement("ID", id));
            else
                ride.Element("ID").Value = id.ToString(CultureInfo.InvariantCulture);
            ride.Save(Path.Combine(Dir("rides"), id + ".xml"));
            return id;
        }

        /// <summary>
        /// The riders a computer sends with a ride are its riders in it: kept in the ride (their
        /// values replaced) while they ride, taken out of a training when they leave (a race keeps
        /// them for its results). Every rider ever in a ride is noted in ID.joined. Answers the ride
        /// with all its riders; null for an unknown ride.
        /// </summary>
        private string MergeRiders(string rideXml, bool riding)
        {
            string path = RidePath(rideXml);
            Data.NetTraining.NetProfileRide.NetProfileRide sent = Data.NetTraining.NetProfileRide.NetProfileRide.LoadFromString(rideXml);
            if (sent == null || !File.Exists(path))
                return null;
            Data.NetTraining.NetProfileRide.NetProfileRide ride = Data.NetTraining.NetProfileRide.NetProfileRide.LoadFromString(File.ReadAllText(path));
            string joined = Path.ChangeExtension(path, ".joined");
            List<string> names = File.Exists(joined) ? File.ReadAllLines(joined).ToList() : new List<string>();
            foreach (Data.NetTraining.NetProfileRide.NetProfileRider r in sent.Riders)
            {
                ride.Riders.RemoveAll(o => string.Equals(o.UserName, r.UserName, StringComparison.OrdinalIgnoreCase));
                if (riding || ride is Data.NetTraining.NetProfileRide.NetProfileRace)
                    ride.Riders.Add(r);
                if (!names.Contains(r.UserName, StringComparer.OrdinalIgnoreCase))
                    names.Add(r.UserName);
            }
            File.WriteAllLines(joined, names);
            // A race runs from its start and is finished once each of its riders has finished,
            // given up or not started.
            Data.NetTraining.NetProfileRide.NetProfileRace race = ride as Data.NetTraining.NetProfileRide.NetProfileRace;
            if (race != null && race.StartTime <= DateTime.UtcNow)
                race.Status = race.Riders.Count > 0 && race.Riders.Cast<Data.NetTraining.NetProfileRide.NetProfileRaceRider>().All(r => r.Status >= Data.NetTraining.NetProfileRide.NetProfileRaceRiderStatus.finished)
                    ? Data.NetTraining.NetProfileRide.NetProfileRaceStatus.Finished : Data.NetTraining.NetProfileRide.NetProfileRaceStatus.Running;
            string xml = ride.SaveToString();
            File.WriteAllText(path, xml, Encoding.UTF8);
            return xml;
        }

        /// <summary>
        /// The rides of a rider's profile: those the rider created (owner), is in or joined, for the
        /// rider's name and password; nothing for an unknown rider or a wrong password.
        /// </summary>
        private string GetProfileRidesList(Args a)
        {
            XElement user = LoadUser(a.Str("userName"));
            if (a.Int("logNumber") < 1 || user == null || (string)user.Element("Password") != a.Str("password"))
                return null;
            string name = a.Str("userName");
            Data.NetTraining.NetProfileRidesList list = new Data.NetTraining.NetProfileRidesList();
            list.TimeOfCreate = DateTime.UtcNow;
            foreach (string f in Directory.GetFiles(Dir("rides"), "*.xml"))
            {
                Data.NetTraining.NetProfileRide.NetProfileRide ride = Data.NetTraining.NetProfileRide.NetProfileRide.LoadFromString(File.ReadAllText(f));
                string joined = Path.ChangeExtension(f, ".joined");
                if (ride != null && (string.Equals(ride.OwnerUserName, name, StringComparison.OrdinalIgnoreCase)
                    || ride.Riders.Any(r => string.Equals(r.UserName, name, StringComparison.OrdinalIgnoreCase))
                    || (File.Exists(joined) && File.ReadAllLines(joined).Contains(name, StringComparer.OrdinalIgnoreCase))))
                    list.Rides.Add(ride);
            }
            return list.SaveToString();
        }

        private int DeactivateRide(Args a)
        {
            if (a.Int("logNumber") < 1)
                return -1;
            string ride = RidePath(a.Str("ride"));
            if (!File.Exists(ride))
                return -2;
            File.Delete(ride);
            return 0;
        }

        #endregion
    }
}
