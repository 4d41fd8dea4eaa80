/*
 * Holds a single user mode setting (normal or critical) and converts it to and from XML with
 * XmlSerializer, placing the value in a "mode" element. It can be loaded from a file or from a
 * string. Save writes the output of SaveToString to GeSettings.cfg in the data path.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using System.IO;
namespace GoogleEarth.UI
{
    public class GEUserMode
    {
        /// <summary>
        /// A new instance holds normal, the enum's zero value, until Mode is set or deserialized.
        /// </summary>
        public enum GeMode { normal, critical }
        private GeMode mode;
        [XmlElement("mode")]
        public GeMode Mode
        {
            set { mode = value; }
            get { return mode; }
        }

        /// <summary>
        /// Any failure is swallowed here and becomes null, including the ApplicationException
        /// thrown by LoadGEUserModeFromString, so callers must handle null for a missing or
        /// unreadable file.
        /// </summary>
        public static GEUserMode LoadGEUserModeFromFile(string file)
        {
            try {
                string settings = File.ReadAllText(file, Encoding.UTF8);
                GEUserMode results = GEUserMode.LoadGEUserModeFromString(settings);
                return results;
            } catch {
                return null;
            }
        }

        /// <summary>
        /// Unlike the file variant, this throws: parse errors come out wrapped in an
        /// ApplicationException, with the original error kept as the inner exception.
        /// </summary>
        public static GEUserMode LoadGEUserModeFromString(string s)
        {
            try {
                using (StringReader sr = new StringReader(s)) {
                    XmlSerializer ser = new XmlSerializer(typeof(GEUserMode));
                    object results = ser.Deserialize(sr);
                    return results as GEUserMode;
                }
            } catch (Exception err) {
                throw new System.ApplicationException("deserialization error in GEUserMode", err);
            }
        }

        public void Save()
        {
			// The file name is appended directly to GetDataPath's result, so that path must
			// already end with a separator.
			FileInfo file = new FileInfo(Data.Utils.GetDataPath() + "GeSettings.cfg");
            try
            {
                // FileMode.Create truncates an existing file, so it is opened only once
                // SaveToString has succeeded.
                string data = SaveToString();
                if (data == null)
                    return;
                using (FileStream fs = new FileStream(file.FullName, FileMode.Create, FileAccess.Write))
                {
                    using (StreamWriter sw = new StreamWriter(fs))
                    {
                        sw.Write(data);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are reported through Program.ProgramError and not thrown to the caller.
                Program.ProgramError(new ApplicationException("Error during saving GESetUp into file",ex));
            }
		}

        /// <summary>
        /// Returns the XML text, or null after reporting the error to Program.ProgramError. Save
        /// relies on that null to skip writing.
        /// </summary>
        public string SaveToString()
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                // Create an instance of the XmlSerializer. Specify the type
                // of object to be serialized.
                using (StringWriter sw = new StringWriter(sb))
                {
                    XmlSerializer ser = new XmlSerializer(typeof(GEUserMode));
                    ser.Serialize(sw, this);
                }
                return sb.ToString(); 
            }
            catch (Exception ex)
            {
                Program.ProgramError(ex);
                return null;
            }
        }
    }
}
