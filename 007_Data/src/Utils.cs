/*
 * Gathers static helpers used across the program. They cover text escaping and accent stripping,
 * grade and altitude math, and a speed-from-power model. They also cover hex hashes and the access
 * URLs built from them, user data and route folders, and formatting of time, distance, height and
 * file size. userTracksDir is shared state: SetUserRoutesDir sets it, and GetTracksPath reads it
 * and clears it when the folder has gone. Failures inside the arithmetic helpers and FullDirPath
 * are reported through Program.ProgramError, and the helper then returns a fallback value.
 */
using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using System.Globalization;
using System.Management;
using System.ComponentModel;

namespace Data
{
    public static class Utils
    {

      

        /// <summary>
        /// Ampersand is replaced first so that the entities added by the later replacements are not
        /// escaped a second time; null or empty input is returned as is.
        /// </summary>
        public static string XMlEscape(string xml)
        {
            if (string.IsNullOrEmpty(xml)) return xml;

            return xml.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;").Replace("\'", "&apos;");
        }

        /// <summary>
        /// Gives rise over run as a percentage; for example, going from distance 100 to 200 while
        /// altitude goes from 10 to 15 gives 5.
        /// </summary>
        public static double GetSlopeValue(double distance1, double distance2, double altitude1, double altitude2)
        {
            try
            {
                double deltaAltitude = altitude2 - altitude1;
                // Equal distances return 0 instead of dividing by a zero run.
                if (distance1 == distance2) return 0.0f;

                return deltaAltitude / (distance2 - distance1) * 100f; //v procentech
            }
            catch (Exception excp)
            {
                Program.ProgramError("Error in grade % calculation.", excp);
                return 0f;
            }
        }

        /// <summary>
        /// Counts whole seconds since the Unix epoch in UTC, dropping the fraction.
        /// </summary>
        public static long UnixTimeNow()
        {
            return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;
        }

        /// <summary>
        /// Decomposing to FormD splits accented letters into a base letter plus combining marks.
        /// The marks are dropped, and the result is recomposed, so "é" becomes "e".
        /// </summary>
        public static string RemoveDiacritism(string Text)
        {
            string normalized = Text.Normalize(NormalizationForm.FormD);
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < normalized.Length; i++)
                if (CharUnicodeInfo.GetUnicodeCategory(normalized[i]) !=
                UnicodeCategory.NonSpacingMark)
                    sb.Append(normalized[i]);
            return sb.ToString().Normalize(NormalizationForm.FormC);
        }

        /// <summary>
        /// Computes x! as a double by recursion, for example fact(5) = 120 and fact(0) = 1.
        /// </summary>
        public static double fact(int x)
        {
            if (x == 0) return 1;
            return x * fact(x - 1);
        }

        /// <summary>
        /// The key is the current local time to the second, followed by the milliseconds and the
        /// machine name. That text is lower-cased, hashed and lower-cased again. keyControl hashes
        /// the user name, then the key, then a fixed suffix, so the control key ties the user to
        /// this key.
        /// </summary>
        public static void GenerateUrlEnter(string usrName, out string key, out string keyControl)
        {
            key = string.Format("{0:yyyyMMddHHmmss}{1}{2}", DateTime.Now, DateTime.Now.Millisecond, Environment.MachineName);
            key = key.ToLower();

            key = GetHashStringFormatMD5(key);
            key = key.ToLower();



            keyControl = GetHashStringFormatMD5(usrName + key + "**hesh**");
            keyControl = keyControl.ToLower();

        }

        /// <summary>
        /// Same key as GenerateUrlEnter, but the control key is built from the key and a different
        /// fixed suffix only, without any user name.
        /// </summary>
        public static void GenerateUrlEnterOld(out string key, out string keyControl)
        {
            key = string.Format("{0:yyyyMMddHHmmss}{1}{2}", DateTime.Now, DateTime.Now.Millisecond, Environment.MachineName);
            key = key.ToLower();


            key = GetHashStringFormatMD5(key);
            key = key.ToLower();



            keyControl = GetHashStringFormatMD5(key + "**hash**");
            keyControl = keyControl.ToLower();
        }


        /// <summary>
        /// Builds the redirect URL for each action, with query text that differs per branch. The
        /// non-logged phase keys on an empty user and sends userName as targetuser. The logged
        /// phase keys on loginUser and adds it as username. License purchase keys on userName and
        /// includes the PC serial number. Any other action sends the phase date and userName.
        /// Values are inserted into the query as they are.
        /// </summary>
        public static string GenerateURL(string baseURL, string userName, string langCode, EvriNiaURLAction action, DateTime phase, string loginUser)
        {
            if (action == EvriNiaURLAction.phaseNonLoged)
            {
                string key, keyControl = null;
                GenerateUrlEnter("", out key, out keyControl);

                return string.Format("{0}/Redirect/access?actionto={1}&targetuser={4}&lang={2}&date={3:yyyy-MM-dd-HH-mm}&key={5}&controlKey={6}",
                    baseURL, (int)action, langCode, phase, userName, key, keyControl);

            }


            if (action == EvriNiaURLAction.phaseLoged)
            {
                string key, keyControl = null;
                GenerateUrlEnter(loginUser, out key, out keyControl);

                return string.Format("{0}/Redirect/access?actionto={1}&targetuser={4}&lang={2}&date={3:yyyy-MM-dd-HH-mm}&key={5}&controlKey={6}&username={7}",
                    baseURL, (int)action, langCode, phase, userName, key, keyControl, loginUser);

            }

            if (action == EvriNiaURLAction.BuyOrExtendLicence)
            {

                string key, keyControl = null;
                GenerateUrlEnter(userName, out key, out keyControl);

                // A missing serial number is sent as an empty licence parameter rather than the
                // text "null".
                string lic = Program.ID.SerialNumber;
                if (lic == null) lic = "";
                return string.Format("{0}/Redirect/access?actionto={1}&username={6}&lang={2}&licence={3}&key={4}&controlKey={5}",
                    baseURL, (int)action, langCode, lic, key, keyControl, userName);

            }

            // Renewal is sent with the purchase action's number. The userName argument fills the
            // licence parameter, and username is left empty.
            if (action == EvriNiaURLAction.RenewLicence)
            {

                string key, keyControl = null;
                GenerateUrlEnter("", out key, out keyControl);

                return string.Format("{0}/Redirect/access?actionto={1}&username={6}&lang={2}&licence={3}&key={4}&controlKey={5}",
                    baseURL, (int)EvriNiaURLAction.BuyOrExtendLicence, langCode, userName, key, keyControl, "");

            }



            {
                string key, keyControl = null;
                GenerateUrlEnter(userName, out key, out keyControl);

                return string.Format("{0}/Redirect/access?actionto={1}&username={6}&lang={2}&date={3:yyyy-MM-dd-HH-mm}&key={4}&controlKey={5}",
                    baseURL, (int)action, langCode, phase, key, keyControl, userName);

            }
        }

        /// <summary>
        /// Uses the current time as the phase and no logged-in user, which matters only for the
        /// phaseLoged branch.
        /// </summary>
        public static string GenerateURL(string baseURL, string userName, string langCode, EvriNiaURLAction action)
        {
            return GenerateURL(baseURL, userName, langCode, action, DateTime.Now, null);
        }

        static string userTracksDir;
        /// <summary>
        /// The value is stored before it is checked, so an empty string also stays stored;
        /// GetTracksPath treats empty the same as unset. A missing directory, or any exception
        /// while checking it, clears the setting and returns false.
        /// </summary>
        public static bool SetUserRoutesDir(string strDir)
        {
            userTracksDir = strDir;
            
            if (string.IsNullOrEmpty(userTracksDir)) return false;

            try
            {
                DirectoryInfo dinfo;
                dinfo = new DirectoryInfo(userTracksDir);
                if (dinfo.Exists == false)
                {
                    userTracksDir = null;
                    return false;
                }

                return true;
            }
            catch
            {
                userTracksDir = null;
                return false;
            }

        }

        // coefficient of drag of road bike
        private const double DRAG_FACTOR = 0.21;// S*c_x*k ... 0.21

        /// <summary>
        /// Standard gravitational acceleration, used in the gravity and rolling terms of
        /// GetSpeedFromWat.
        /// </summary>
        private const double G = 9.81;

        // rolling resistance of road
        private const double Coef_RR = 0.007;


     
        /// <summary>
        /// Applies the grade of a reference segment over the span from distance1 to distance2 and
        /// adds the result to altitude1. For example, a reference that rises 10 over 200 and a span
        /// of 50 give altitude1 + 2.5.
        /// </summary>
        public static double GetAltitudeValue_baseOnSlope(double distance1, double distance2, double refDistance, double refAltitude1, double refAltitude2, double altitude1)
        {
            try
            {
                if (distance1 == distance2 && refDistance == 0) return altitude1; //pokryvam se delkou referencniho segmentu
                
                return (((refAltitude2 - refAltitude1) / refDistance) * (distance2 - distance1)) + altitude1;
            }
            catch (Exception excp)
            {
                Program.ProgramError("Error in altitude calculation from grade.", excp);
                
                return altitude1;
            }
        }


        static string dataPath;
        /// <summary>
        /// The user data folder path is built on first call and then cached; it always ends with a
        /// directory separator.
        /// </summary>
        public static string GetDataPath()
        {
            if (dataPath == null)
                dataPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + Path.DirectorySeparatorChar + "EvriNia" + Path.DirectorySeparatorChar;

            return dataPath;
        }

        /// <summary>
        /// Produces the uppercase hex MD5 of the password followed by the same fixed suffix that
        /// GenerateUrlEnter uses. Unlike the URL keys, the result is not lower-cased.
        /// </summary>
        public static string GetPasswordHash(string pass)
        {
            string chash = pass + "**hesh**";
            chash = GetHashStringFormatMD5(chash);

            return chash;
        }

        /// <summary>
        /// Returns the user folder while it still exists. If it has disappeared, the setting is
        /// cleared and the method calls itself once, which then returns the default Routes folder
        /// under the user data area.
        /// </summary>
        public static string GetTracksPath()
        {
            DirectoryInfo dir;
            if (string.IsNullOrEmpty(userTracksDir) == false)
            {
                dir = new DirectoryInfo(userTracksDir);
                if (dir.Exists == false)
                {
                    userTracksDir = null;
                    return GetTracksPath();
                }
                return userTracksDir;
            }

            return Environment.GetFolderPath(Environment.SpecialFolder.Personal) + Path.DirectorySeparatorChar + "EvriNia" + Path.DirectorySeparatorChar + "Routes";
        }

        public static string GetTracksSecondaryPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.Personal) + Path.DirectorySeparatorChar + "EvriNia" + Path.DirectorySeparatorChar + "Tracks";
        }



        /// <summary>
        /// Chooses the shortest clock form with 1 to 3 fraction digits for dec 1 to 3; any other
        /// dec leaves a trailing space that Trim removes. For example, 75.5 seconds with dec 1
        /// gives "1:15.5", and 45 seconds with dec 0 gives "45".
        /// </summary>
        public static string GetShortestTime(TimeSpan time, int dec)
        {
            // Adding the span to a fixed date lets DateTime custom formats print hours, minutes
            // and seconds.
            DateTime tt = new DateTime(1900, 1, 1, 0, 0, 0, 0).Add(time);
            string m = " ";

            if (dec == 1)
                m = ".f";
            else if (dec == 2)
                m = ".ff";
            else if (dec == 3)
                m = ".fff";

            if (tt.Hour > 0)
            {
                return tt.ToString(string.Format("H:mm:ss{0}", m)).Trim();
            }

            if (tt.Minute > 0)
            {
                return tt.ToString(string.Format("m:ss{0}", m)).Trim();
            }

            return tt.ToString(string.Format("s{0}", m)).Trim();
        }


        /// <summary>
        /// True when LicenseManager reports design-time use, as in a visual designer, so callers
        /// can skip work that would fail there.
        /// </summary>
        public static bool DesignMode
        {
            get
            {
                return (LicenseManager.UsageMode == LicenseUsageMode.Designtime);
            }
        }

        /// <summary>
        /// Adds up file sizes, descending at most subDirLimit levels. A limit of 0 counts only the
        /// files directly in dir, because its children are called with -1 and return 0; a missing
        /// directory also counts as 0.
        /// </summary>
        public static long GetDirectorySize(DirectoryInfo dir, int subDirLimit)
        {
            if (subDirLimit < 0) return 0;
            if (dir.Exists == false) return 0;
            FileInfo[] files = dir.GetFiles();
            long CurrentSize = 0;
            for (int i = 0; i < files.Length; i++)
                CurrentSize += files[i].Length;

            DirectoryInfo[] dirs = dir.GetDirectories();
            for (int i = 0; i < dirs.Length; i++)
                CurrentSize += GetDirectorySize(dirs[i], subDirLimit - 1);

            return CurrentSize;
        }


        /// <summary>
        /// Hashes with Encoding.Default, so the result depends on the platform's default encoding
        /// for any character outside the common range.
        /// </summary>
        public static string GetHashStringFormatMD5(string st)
        {
            return GetHashStringFormatMD5(st, Encoding.Default);
        }

        /// <summary>
        /// Provádí kryptografické hashování v MD5
        /// </summary>
        /// <param name="st"></param>
        /// <param name="code">Kódování vstupního jazyka. Vrací na výstupu číslice vždy latin</param>
        /// <returns></returns>
        /// 
        public static string GetHashStringFormatMD5(string st, Encoding code)
        {

            MD5 md = MD5.Create();
            md.Initialize();
            // MD5 gives 16 bytes, which become 32 uppercase hex characters.
            byte[] enc = md.ComputeHash(code.GetBytes(st));

            char c0 = '0';
            char cA = 'A';

            StringBuilder ret = new StringBuilder();
            for (int i = 0; i < enc.Length; i++)
            {
                // Writes the high nibble first and then the low one, so byte 0xA3 becomes "A3";
                // values 10 to 15 map to the letters A to F.
                byte p1 = (byte)((enc[i] & 0xF0) >> 4);
                if (p1 < 10) ret.Append((char)(c0 + p1));
                else { ret.Append((char)(cA + p1 - 10)); }

                byte p2 = (byte)(enc[i] & 0x0F);
                if (p2 < 10) ret.Append((char)(c0 + p2));
                else ret.Append((char)(cA + p2 - 10));




            }
            return ret.ToString();

        }

        /// <summary>
        /// Expects the distance in metres. Metric output shows up to 1000 as whole metres and
        /// anything larger as kilometres with 2 decimals. English output shows feet below 1000 ft
        /// and otherwise miles. For example, 200 m gives "656 ft", while 500 m is 1639 ft and so
        /// gives "0.31 mi".
        /// </summary>
        public static string FormatDistance(double distance, ProgramDataUnits unit)
        {
            if (unit == ProgramDataUnits.Metric)
            {
                if (distance <= 1000) return distance.ToString("N0") + " m";
                else return (distance / 1000).ToString("N2") + " km";
            }
            else
            {
                float r = ProgramDataUnit.ConvertHeightUnit((float)distance, ProgramDataUnits.Metric, ProgramDataUnits.English);

                if (r < 1000f) return r.ToString("N0") + " ft";
                else return ProgramDataUnit.ConvertLenghtUnit((float)distance / 1000, ProgramDataUnits.Metric, ProgramDataUnits.English).ToString("N2") + " mi";
            }
        }

        /// <summary>
        /// Expects metres. Metric output has two decimals; English output converts to feet with one
        /// decimal, for example 10 gives "32.8 ft".
        /// </summary>
        public static string FormatHeight(double h, ProgramDataUnits unit)
        {
            if (unit == ProgramDataUnits.Metric)
            {
                return h.ToString("0.00 m");
            }
            return ProgramDataUnit.ConvertHeightUnit((float)h, ProgramDataUnits.Metric, ProgramDataUnits.English).ToString("0.0 ft");
        }

        /// <summary>
        /// Create new clone of object
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="t"></param>
        /// <returns></returns>
        public static T CloneObject<T>(T t) where T : ICloneable
        {
            // A null argument returns default(T) instead of calling Clone.
            if (t == null) return default(T);
            return (T)t.Clone();
        }


        /// <summary>
        /// Returns the file's length in bytes, or -1 if the FileInfo lookup throws for any reason,
        /// such as a missing file or a bad path.
        /// </summary>
        public static long FileSize(string filename)
        {
            try
            {
                System.IO.FileInfo fles;
                fles = new FileInfo(filename);
                return (fles.Length);
            }
            catch (Exception)
            {
                return -1;
            }
        }


        /// <summary>
        /// Uses 1024-based thresholds; for example, 1536 gives "1.5 KB" and 3 gives "3 B". Zero and
        /// negative sizes both give "0 B".
        /// </summary>
        public static string FileSizeHuman(Int64 bytes)
        {
            double d;

            if (bytes >= 1073741824)
            {
                d = bytes / (double)1073741824;
                return string.Format("{0:##.##} GB", d);
            }

            if (bytes >= 1048576)
            {
                d = bytes / (double)1048576;
                return string.Format("{0:##.##} MB", d);
            }
            if (bytes >= 1024)
            {
                d = (double)bytes / 1024;
                return string.Format("{0:##.##} KB", d);
            }
            if (bytes > 0 & bytes < 1024)
                return string.Format("{0} B", bytes);




            return string.Format("0 B");

        }


        /// <summary>
        /// Makes the path absolute and ensures it ends with a separator; null input, or a path
        /// GetFullPath rejects, returns null, and a rejected path is also reported to
        /// Program.ProgramError.
        /// </summary>
        public static string FullDirPath(string dir)
        {
            if (dir == null) return null;

            try { dir = System.IO.Path.GetFullPath(dir); }
            catch (Exception er)
            {
                Program.ProgramError(er);
                return null;
            }
            if (!dir.EndsWith(Path.DirectorySeparatorChar.ToString())) dir += Path.DirectorySeparatorChar;

            return dir;
        }

        /// <summary>
        /// Two null or empty paths count as equal, and exactly one empty path makes them unequal.
        /// Outside Unix, the comparison ignores case.
        /// </summary>
        public static bool PathsAreEquivalent(string path1, string path2)
        {
            //validace

            if (string.IsNullOrEmpty(path1))
            {
                if (string.IsNullOrEmpty(path2))
                    return true;
                else return false;
            }
            if (string.IsNullOrEmpty(path2)) return false;

            if (Environment.OSVersion.Platform != PlatformID.Unix)
            {
                path1 = path1.ToLower();
                path2 = path2.ToLower();
            }
            //porovnani

            try
            {
                // Comparing full paths makes relative and absolute forms of the same location
                // equal.
                return System.IO.Path.GetFullPath(path1) == System.IO.Path.GetFullPath(path2);
            }
            catch (Exception)
            {
                // If GetFullPath throws, the fallback compares the raw strings after removing
                // trailing separators only.
                char[] c = { Path.DirectorySeparatorChar };
                path1 = path1.TrimEnd(c);
                path2 = path2.TrimEnd(c);
                return (path1 == path2);
            }
        }




       /// <summary>
       /// Raises speed in steps of 0.1 until the modelled power reaches p. Modelled power is a
       /// gravity term using slope directly as a multiplier, plus rolling resistance that grows
       /// with speed, plus drag rising with the cube of speed. For example, weight 80, slope 0 and
       /// p 200 stop at about 8.9. With p at or below 0 and slope not negative, the loop never runs
       /// and 0 is returned.
       /// </summary>
       public static double GetSpeedFromWat(double p, double weight, double slope)
        {
            double speed = 0.0f;
            double power = 0f;

            // On a downhill slope the gravity term is negative, so power is first evaluated at 0.1
            // and the loop continues from a value that can already be below zero.
            if (slope < 0) //klesani - je tam kopec
            {
                speed = 0.1;
                double P1 = weight * G * slope * speed;
                double P2 = Coef_RR * (1 + (speed / RR_double_speed)) * weight * speed * G;
                double P3 = DRAG_FACTOR * Math.Pow(speed, 3);
                power = (P1 + P2 + P3);
            }

            while (power < p)
            {
                speed += 0.1;

                double P1 = weight * G * slope * speed;
                double P2 = Coef_RR * (1 + (speed / RR_double_speed)) * weight * speed * G;
                double P3 = DRAG_FACTOR * Math.Pow(speed, 3);
                power = (P1 + P2 + P3);
            }

            return speed;
        }

        /// <summary>
        /// Rolling resistance is scaled by 1 + speed / RR_double_speed, so at a speed of 100 that
        /// term is twice its base value.
        /// </summary>
        private const double RR_double_speed = 100;
    }
}
