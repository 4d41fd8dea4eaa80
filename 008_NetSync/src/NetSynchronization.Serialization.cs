/*
 * Converts a NetSynchronization to and from XML with XmlSerializer, both in memory and in files.
 * Every pass through the serializer sets the static serialAct flag for its duration, so code run
 * while the serializer works can tell it is being called from there. The file methods build on the
 * string ones. They report errors through Program.ProgramError and return null or false, while
 * LoadFromString throws instead.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Media;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Resources;

using NetSync.OAuth;
using NetSync.RENVEVIAService;
using NetSync.Operations;
using Data.Track;
using Data.User;
using Data;

namespace NetSync
{
    partial class NetSynchronization
    {

        /// <summary>
        /// The serialization flag is reset on failure too, otherwise automatic saving would stay
        /// suppressed.
        /// </summary>
        public static NetSynchronization LoadFromString(string s)
        {
            try
            {
                // A null s makes the StringReader constructor throw, which lands in the catch and
                // comes out wrapped like any parse error.
                using (StringReader sr = new StringReader(s))
                {
                    XmlSerializer xs = new XmlSerializer(typeof(NetSynchronization));
                    NetSynchronization.serialAct = true;
                    Object o = xs.Deserialize(sr);
                    NetSynchronization.serialAct = false;
                    // The 'as' cast gives null rather than throwing if the object read is not a
                    // NetSynchronization.
                    NetSynchronization result = o as NetSynchronization;
                    return result;
                }
            }
            catch (Exception exc)
            {
                NetSynchronization.serialAct = false;
                throw new ApplicationException("deserialization error in NetSynchronization.LoadFromString", exc);
            }
        }

        /// <summary>
        /// Errors are reported through Program.ProgramError and null is returned instead of
        /// throwing.
        /// </summary>
        public static NetSynchronization LoadFromFile(string file)
        {
            try
            {
                // The file is read as UTF-8. A missing or unreadable file and an exception from
                // LoadFromString both end in this catch, the latter wrapped a second time.
                string data = File.ReadAllText(file, System.Text.Encoding.UTF8);
                return LoadFromString(data);
            }
            catch (Exception exc)
            {
                Program.ProgramError(new ApplicationException("deserialization error in NetSynchronization.LoadFromFile", exc));
                return null;
            }
        }

        /// <summary>
        /// Returns null on failure.
        /// </summary>
        public string SaveToString()
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                using (StringWriter sw = new StringWriter(sb))
                {
                    XmlSerializer xs = new XmlSerializer(typeof(NetSynchronization));
                    NetSynchronization.serialAct = true;
                    xs.Serialize(sw, this);
                    // The flag is cleared before the writer closes; the text is taken from sb only
                    // after the using block has ended.
                    NetSynchronization.serialAct = false;
                }
                return sb.ToString();
            }
            catch (Exception exc)
            {
                NetSynchronization.serialAct = false;
                Program.ProgramError(exc);
                return null;
            }
        }

        /// <summary>
        /// FileMode.Create truncates the file, so SaveToString is called first; if it returns
        /// null, the file is left untouched and this returns false.
        /// </summary>
        public bool SaveToFile(FileInfo file)
        {
            try
            {
                string data = this.SaveToString();
                if (data == null)
                    return false;
                // Disposing the StreamWriter flushes it and closes the FileStream it wraps.
                using (FileStream fs = new FileStream(file.FullName, FileMode.Create, FileAccess.Write))
                {
                    using (StreamWriter sw = new StreamWriter(fs))
                    {
                        sw.Write(data);
                    }
                }
                return true;
            }
            catch (Exception exc)
            {
                Program.ProgramError(new ApplicationException("Error during saving user into file User.SaveToFile ", exc));
                return false;
            }
        }

    }
}
