// Stand-in for the maker's sync server on 127.0.0.1: the SOAP web service RENVEVIAService
// (/scgservice.asmx), the OAuth 1.0 signed REST API (/api/...) and ranged GETs of route videos
// (/video/GID). It keeps what it is sent in a data folder and answers from it:
//   users/NAME.xml            users as uploaded (GID given on first upload)
//   records/ID.xml            records uploaded in segments (ID.part while incomplete)
//   routes/GID/route.xml      route data; info.json its list entry; images/, sounds/, video/
//   workouts/ID.json, links.txt   workouts and the users linked to them
//   countries.json, rides/, updates/ID.bin
// The licence check (Certification) always refuses, so no log number is ever given out;
// operations that need one refuse a log number below 1. Licence prices and upgrades answer
// unpaid, social sign-in refuses, group rides are kept as plain XML.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace SyncServer
{
    public partial class SyncService
    {
        public const int SegmentSize = 512 * 1024;

        private readonly HttpListener listener = new HttpListener();
        private readonly string data;
        private readonly int port;
        private readonly object storeLock = new object();
        private Thread thread;

        public SyncService(string dataFolder, int port)
        {
            this.data = Path.GetFullPath(dataFolder);
            this.port = port;
            Directory.CreateDirectory(this.data);
            listener.Prefixes.Add(BaseUrl + "/");
        }

        public string DataFolder { get { return data; } }
        public string BaseUrl { get { return "http://127.0.0.1:" + port; } }
        public string WebServiceUrl { get { return BaseUrl + "/scgservice.asmx"; } }
        public string ApiUrl { get { return BaseUrl + "/api"; } }

        public void Start()
        {
            listener.Start();
            thread = new Thread(Listen);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            try
            {
                listener.Stop();
                listener.Close();
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private void Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(delegate { Handle(context); });
            }
        }

        private void Handle(HttpListenerContext context)
        {
            try
            {
                string path = context.Request.Url.AbsolutePath;
                if (path.StartsWith("/scgservice.asmx", StringComparison.OrdinalIgnoreCase))
                    HandleSoap(context);
                else if (path.StartsWith("/api/", StringComparison.OrdinalIgnoreCase))
                    HandleApi(context);
                else if (path.StartsWith("/video/", StringComparison.OrdinalIgnoreCase))
                    HandleVideo(context);
                else
                    Reply(context, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
            }
            catch (Exception e)
            {
                try
                {
                    Reply(context, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message));
                }
                catch
                {
                }
            }
        }

        private static void Reply(HttpListenerContext context, int status, string contentType, byte[] body)
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.OutputStream.Close();
        }

        private static string ReadBody(HttpListenerRequest request)
        {
            using (StreamReader r = new StreamReader(request.InputStream, Encoding.UTF8))
                return r.ReadToEnd();
        }

        #region Storage

        private string Dir(params string[] parts)
        {
            string d = data;
            foreach (string p in parts)
                d = Path.Combine(d, p);
            Directory.CreateDirectory(d);
            return d;
        }

        /// <summary>
        /// A file name sent by a client, refused when it leaves its folder.
        /// </summary>
        private static bool SafeName(string name)
        {
            return !string.IsNullOrEmpty(name) && name.IndexOfAny(new char[] { '/', '\\', ':' }) < 0 && name != "." && name != "..";
        }

        /// <summary>
        /// Next free number among the names (numbers, with any extension) in a folder.
        /// </summary>
        private static int NextID(string folder)
        {
            int max = 0;
            foreach (string f in Directory.GetFileSystemEntries(folder))
            {
                string n = Path.GetFileName(f);
                int dot = n.IndexOf('.');
                int id;
                if (int.TryParse(dot < 0 ? n : n.Substring(0, dot), out id) && id > max)
                    max = id;
            }
            return max + 1;
        }

        /// <summary>
        /// Writes a segment of a file at segment * SegmentSize and gives the file's length.
        /// </summary>
        private static long WriteSegment(string file, int segment, byte[] bytes)
        {
            using (FileStream fs = new FileStream(file, FileMode.OpenOrCreate, FileAccess.Write))
            {
                fs.Seek((long)segment * SegmentSize, SeekOrigin.Begin);
                if (bytes != null)
                    fs.Write(bytes, 0, bytes.Length);
                return fs.Length;
            }
        }

        /// <summary>
        /// Reads one segment of a file (empty past its end).
        /// </summary>
        private static byte[] ReadSegment(string file, int segment)
        {
            using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read))
            {
                long start = (long)segment * SegmentSize;
                if (start >= fs.Length)
                    return new byte[0];
                byte[] b = new byte[Math.Min(SegmentSize, fs.Length - start)];
                fs.Seek(start, SeekOrigin.Begin);
                int read = 0;
                while (read < b.Length)
                    read += fs.Read(b, read, b.Length - read);
                return b;
            }
        }

        #endregion

        #region Video

        /// <summary>
        /// GET /video/GID: the route's video, honouring a "Range: bytes=a-b" header (206).
        /// </summary>
        private void HandleVideo(HttpListenerContext context)
        {
            int gid;
            string file = null;
            if (int.TryParse(context.Request.Url.AbsolutePath.Substring("/video/".Length), out gid))
            {
                string dir = Path.Combine(data, "routes", gid.ToString(), "video");
                if (Directory.Exists(dir))
                {
                    string[] files = Directory.GetFiles(dir);
                    if (files.Length > 0)
                        file = files[0];
                }
            }
            if (file == null)
            {
                Reply(context, 404, "text/plain", Encoding.UTF8.GetBytes("no video"));
                return;
            }
            long length = new FileInfo(file).Length;
            long from = 0, to = length - 1;
            int status = 200;
            string range = context.Request.Headers["Range"];
            if (range != null && range.StartsWith("bytes="))
            {
                string[] r = range.Substring(6).Split('-');
                from = long.Parse(r[0]);
                if (r.Length > 1 && r[1].Length > 0)
                    to = Math.Min(long.Parse(r[1]), length - 1);
                if (from >= length)
                {
                    context.Response.AddHeader("Content-Range", "bytes */" + length);
                    Reply(context, 416, "text/plain", new byte[0]);
                    return;
                }
                status = 206;
                context.Response.AddHeader("Content-Range", string.Format("bytes {0}-{1}/{2}", from, to, length));
            }
            byte[] body = new byte[to - from + 1];
            using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read))
            {
                fs.Seek(from, SeekOrigin.Begin);
                int read = 0;
                while (read < body.Length)
                    read += fs.Read(body, read, body.Length - read);
            }
            context.Response.AddHeader("Accept-Ranges", "bytes");
            Reply(context, status, "application/octet-stream", body);
        }

        #endregion
    }
}
