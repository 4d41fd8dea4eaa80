/*
 * Runs place lookups for the Earth UI through two channels. The Google Geocoding web service is
 * queried over HTTP (FindPlace, GetPlaceByLocation), and its XML reply is parsed into FindResults.
 * A hidden WebBrowser page runs scripts for nearest-road-point and road-line queries, and
 * GetNearestRoadPointFinished and GetRoadLineFinished store those answers, stop the timer and fire
 * the callback. All requests share one pending callback, actFindCall, so a new request replaces
 * the callback of one still open. Script requests start a 50 ms timer that, after about five
 * seconds without an answer, clears results and polyline and calls the callback with nothing.
 * Ground altitudes come from the plugin's globe instead.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.IO;
using System.Xml;
using System.Globalization;
using System.Windows.Forms;

using GEPlugin;
using Data;

namespace GoogleEarth.UI
{
    public class GE_Finder
    {
        /// <summary>
        /// A single WebClient serves both geocoding calls, and WebClient runs only one asynchronous
        /// operation at a time.
        /// </summary>
        private WebClient webFinder = new WebClient();
        /// <summary>
        /// Filled by the XML parser or by GetNearestRoadPointFinished, and read by the caller once
        /// the callback fires.
        /// </summary>
        public List<FindResult> FindResults = new List<FindResult>();

        public ResultAction retPlacemarkCallBack;

        private WebBrowser web;
        /// <summary>
        /// Set once the hidden page has loaded, and script requests are sent only after that.
        /// </summary>
        private bool webReady;
        private GooglePlug google;

        public GE_Finder(GooglePlug p)
        {
            google = p;
            webFinder.DownloadDataCompleted += new DownloadDataCompletedEventHandler(webFinder_DownloadDataCompleted);

            tmrRequest = new Timer();
            tmrRequest.Interval = 50;
            tmrRequest.Enabled = false;
            tmrRequest.Tick += new EventHandler(tmrRequest_Tick);
        }

        DateTime dtStartFind = DateTime.MinValue;
        Timer tmrRequest;

        /// <summary>
        /// Timeout check for script requests. The elapsed time is measured from dtStartFind.
        /// </summary>
        void tmrRequest_Tick(object sender, EventArgs e)
        {
            TimeSpan dtDiff = DateTime.Now.Subtract(dtStartFind);

            // More than 10 s, or a negative span after a clock change, is treated as a stale start
            // and the window restarts. For example, at 12 s the start is reset rather than timed
            // out.
            if (dtDiff.TotalSeconds > 10 || dtDiff.TotalSeconds < 0)
            {
                dtStartFind = DateTime.Now;
                return;
            }

            // Past 5 s with no answer, for example at the tick near 5.05 s, the request is
            // abandoned: results are emptied, the callback runs once and is dropped, and the timer
            // stops.
            if (dtDiff.TotalSeconds > 5)
            {
                polyline = null;
                FindResults.Clear();

                if (actFindCall != null)
                {
                    actFindCall(this, null);
                }

                actFindCall = null;
                tmrRequest.Enabled = false;
            }
        }

        /// <summary>
        /// The one pending completion callback, shared by every request type; it is called with
        /// this as sender and null arguments.
        /// </summary>
        EventHandler actFindCall;

        public void FindPlace(string placeName, EventHandler onFound)
        {
            FindResults.Clear();

            actFindCall = onFound;
            findTarget = placeName;

            placeName = placeName.ToLower();

            string s = "http://maps.googleapis.com/maps/api/geocode/xml?address={0}&sensor=false";

            // The lowered name is URI-escaped, so "praha 1" becomes "praha%201" in the address
            // parameter.
            string url = string.Format(CultureInfo.InvariantCulture, s, Uri.EscapeUriString(placeName));


            // These HTTP lookups do not start the timeout timer, and their only completion path is
            // webFinder_DownloadDataCompleted.
            webFinder.DownloadDataAsync(new Uri(url));
        }

        /// <summary>
        /// Maps the listed lowercase accented letters to plain ASCII letters, e.g. "žďár" becomes
        /// "zdar"; uppercase accented letters are not in the list and pass through unchanged.
        /// </summary>
        private string makeENstring(string s)
        {
            s = s.Replace("ě", "e");
            s = s.Replace("š", "s");
            s = s.Replace("č", "c");
            s = s.Replace("ř", "r");
            s = s.Replace("ž", "z");
            s = s.Replace("ý", "y");
            s = s.Replace("á", "a");
            s = s.Replace("í", "i");
            s = s.Replace("é", "e");
            s = s.Replace("ů", "u");
            s = s.Replace("ú", "u");
            s = s.Replace("ť", "t");
            s = s.Replace("ď", "d");
            s = s.Replace("ň", "n");
            s = s.Replace("ö", "o");
            s = s.Replace("ë", "e");
            s = s.Replace("ä", "a");
            return s;
        }

        /// <summary>
        /// Parses a geocoding reply. Success, a bad status and any exception all end by calling the
        /// callback, so the caller is always answered.
        /// </summary>
        void webFinder_DownloadDataCompleted(object sender, DownloadDataCompletedEventArgs e)
        {
            FindResult r;

            try
            {
                XmlDocument doc = new XmlDocument();

                XmlElement main = doc.CreateElement("Main");

                // Reading e.Result throws when the download failed or was cancelled, and the catch
                // below then reports empty results.
                string xmlString = Encoding.UTF8.GetString(e.Result);
                // Text before the response element is cut off so the fragment can be assigned as
                // InnerXml. If the element is missing, IndexOf returns -1, Substring throws, and
                // the catch takes over.
                main.InnerXml = xmlString.Substring(xmlString.IndexOf("<GeocodeResponse"));

                doc.AppendChild(main);

                XmlNode fisrtElement = main.FirstChild;
                XmlNode status = fisrtElement["status"];



                // Only an "ok" status is parsed; any other status leaves FindResults empty but
                // still fires the callback.
                if (status.InnerText.ToLower().CompareTo("ok") == 0)
                {
                    foreach (XmlNode results in fisrtElement.ChildNodes)
                    {
                        if (results.Name == "result")
                        {

                            r = new FindResult();

                            XmlNode geo = results["geometry"];
                            if (geo != null)
                            {
                                XmlNode loc = geo["location"];
                                if (loc != null)
                                {
                                    r.Longitude = double.Parse(loc["lat"].InnerText, CultureInfo.InvariantCulture);
                                    r.Latitude = double.Parse(loc["lng"].InnerText, CultureInfo.InvariantCulture);
                                }
                            }

                            XmlNode address = results["formatted_address"];

                            if (address != null)
                            {
                                r.Address = address.InnerText;
                            }

                            // Each address component is checked for one of three types, and the
                            // first match fills Country, Mesto or Kraj from its short_name. A
                            // later component of the same type overwrites the earlier value.
                            foreach (XmlNode addrCmp in results.ChildNodes)
                            {
                                if (addrCmp.Name.CompareTo("address_component") == 0)
                                {
                                    foreach (XmlNode ch in addrCmp.ChildNodes)
                                    {

                                        if (ch.Name.CompareTo("type") == 0 && ch.InnerText.CompareTo("country") == 0)
                                        {
                                            r.Country = addrCmp["short_name"].InnerText;
                                            break;

                                        }
                                        else
                                            if (ch.Name.CompareTo("type") == 0 && ch.InnerText.CompareTo("locality") == 0)
                                            {
                                                r.Mesto = addrCmp["short_name"].InnerText;
                                                break;
                                            }
                                            else if (ch.Name.CompareTo("type") == 0 && ch.InnerText.CompareTo("administrative_area_level_1") == 0)
                                            {
                                                r.Kraj = addrCmp["short_name"].InnerText;
                                                break;
                                            }
                                    }
                                }
                            }



                            // Results without a country component are dropped.
                            if (!string.IsNullOrEmpty(r.Country))
                                FindResults.Add(r);
                        }
                    }
                }

                if (actFindCall != null)
                {
                    actFindCall(this, null);
                }
            }
            catch (Exception)
            {
                if (actFindCall != null)
                {
                    actFindCall(this, null);
                }
                
            }
        }



        private string findTarget;

        [System.ComponentModel.Browsable(false)]
        public GGeoStatusCode FindResultCode
        {
            get { return findResultCode; }
        }
        private GGeoStatusCode findResultCode;



        /// <summary>
        /// Set by GetRoadLineFinished and reset to null when a request times out.
        /// </summary>
        public GPSPolyLinePoint[] RoadPolyLine
        {
            get
            {
                return polyline;
            }
        }

        GPSPolyLinePoint[] polyline;

        public struct GPSPolyLinePoint
        {
            public double Latitude;
            public double Longitude;
        }

        public delegate void ResultAction(FindResult r);


        #region Google elevation
        /// <summary>
        /// Returns 0 when the globe is not available, so a 0 can mean either no data or a real
        /// ground height of 0.
        /// </summary>
        public double GetGoogleAltitude(double latitude, double longitude)
        {
            if (google.Globe == null)
                return 0;

            if (google.Globe.GEGlobe == null)
                return 0;

            return google.Globe.GEGlobe.getGroundAltitude(latitude, longitude);
        }

        /// <summary>
        /// Only queues the points on the maps control, and their altitudes are not set in this
        /// method.
        /// </summary>
        public void SetGoogleAltitudeToPoints(Data.Track.AltitudePoint[] pnts)
        {
            foreach (Data.Track.AltitudePoint p in pnts)
            {
                google.GoogleMapsControl.AddPointToAltitudeSetList(p);
            }
        }


        #endregion


        /// <summary>
        /// Stopping the timer first keeps a later tick from firing the timeout after the answer.
        /// The result is appended to a list that was cleared when the request began.
        /// </summary>
        internal void GetNearestRoadPointFinished(FindResult r)
        {
            tmrRequest.Enabled = false;
            FindResults.Add(r);

            if (actFindCall != null)
            {
                actFindCall(this, null);
            }

            actFindCall = null;


        }

        internal void GetRoadLineFinished(GPSPolyLinePoint[] p)
        {
            tmrRequest.Enabled = false;

            polyline = p;

            if (actFindCall != null)
            {
                actFindCall(this, null);
            }

            actFindCall = null;
        }

        /// <summary>
        /// Creating the browser early lets the page finish loading before the first road query;
        /// otherwise that query is likely not sent and ends in the timeout.
        /// </summary>
        public void PrepareFinder()
        {
            if (web == null)
                InitWeb();
        }

        private void InitWeb()
        {
            web = new WebBrowser();
            web.ScrollBarsEnabled = false;
            web.IsWebBrowserContextMenuEnabled = false;
            web.WebBrowserShortcutsEnabled = false;
            web.AllowWebBrowserDrop = false;

            // Page scripts can reach the public members of the GooglePlug object through
            // window.external.
            web.ObjectForScripting = google;

            web.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(web_DocumentCompleted);
            web.ScriptErrorsSuppressed = true;

            web.Capture = false;

            web.Url = new Uri(AppDomain.CurrentDomain.BaseDirectory + "geAPI" + Path.DirectorySeparatorChar + "GeApp.html");
            web.Visible = false;
        }

        void web_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            webReady = true;
        }

        public void GetNearestRoadPoint(double latitude, double longitude, EventHandler onFound)
        {
            FindResults.Clear();

            actFindCall = onFound;

            // The current culture may write a decimal comma, e.g. 49,195, which is turned into
            // 49.195 for the script.
            string slat = latitude.ToString();
            slat = slat.Replace(",", ".");

            string slon = longitude.ToString();
            slon = slon.Replace(",", ".");


            object[] param = { slat, slon };

            tmrRequest.Enabled = true;
            dtStartFind = DateTime.Now;

            if (web == null) InitWeb();
            // If the page has not loaded yet, nothing is sent; the timer still runs, so the caller
            // gets the empty timeout callback after about 5 s.
            if (webReady)
                web.Document.InvokeScript("GetAdressByPoint", param);
        }

        public void Dispose()
        {
            tmrRequest.Dispose();
        }

        /// <summary>
        /// Unlike the other requests, this one leaves FindResults untouched, and its answer is
        /// delivered through RoadPolyLine.
        /// </summary>
        public void GetRoadLine(double latitude, double longitude, double latitude2, double longitude2, EventHandler onFound)
        {
            actFindCall = onFound;

            string slat = latitude.ToString();
            slat = slat.Replace(",", ".");

            string slon = longitude.ToString();
            slon = slon.Replace(",", ".");


            string slat2 = latitude2.ToString();
            slat2 = slat2.Replace(",", ".");

            string slon2 = longitude2.ToString();
            slon2 = slon2.Replace(",", ".");

            object[] param = { slat, slon, slat2, slon2 };

            tmrRequest.Enabled = true;
            dtStartFind = DateTime.Now;

            if (web == null) InitWeb();
            if (webReady)
                web.Document.InvokeScript("GetPointLine", param);
        }

        public void GetPlaceByLocation(double lat, double lon, EventHandler onFound)
        {
            FindResults.Clear();

            actFindCall = onFound;

            string ss = "http://maps.googleapis.com/maps/api/geocode/xml?latlng={0},{1}&sensor=false";

            // InvariantCulture formats the coordinates with dot decimals, e.g. latlng=50.08,14.42;
            // the reply goes through the same parser as FindPlace.
            string url = string.Format(CultureInfo.InvariantCulture, ss, lat, lon);

            webFinder.DownloadDataAsync(new Uri(url));
        }
    }
}
