/*
 * Collects details of the running machine and its user, hashes the hardware part into one ID, and
 * moves the whole set to and from XML text. GetPCIdentificator is the entry point: it queries WMI
 * for board, network adapter, processor and video data, fills in environment and caller-supplied
 * values, and then calls CalculateID. CalculateID hashes the hardware strings into id and derives
 * the two check codes from the current UTC time and the user and computer names. The static
 * CurrentID slot holds one instance for the rest of the program. LoadFromString and SaveToString
 * round-trip the public read-write properties through XmlSerializer, report errors to
 * Program.ProgramError and return null on failure.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using System.Management;
using System.Windows.Forms;
using System.Globalization;

namespace Data
{
    /// <summary>
    /// Contains computer hardware specification used to distingush user...
    /// </summary>
    public class PCIdentificator
    {
        /// <summary>
        /// Version type of program
        /// </summary>
        [XmlElement]
        public Bellelio_VersionType VersionType
        {
            get
            {
                return versionType;
            }
            set
            {
                versionType = value;
            }
        }

        /// <summary>
        /// EMAIL
        /// </summary>
        [XmlElement]
        public string Mail
        {
            get 
            { 
                return mail; 
            }
            set 
            { 
                mail = value; 
            }
        }

        /// <summary>
        /// GEt cheking code for validation that key is form official site and only for unique email/serial number
        /// </summary>
        public string GetCheckCode1(DateTime tm)
        {
            // The string is the 14-digit timestamp, then the millisecond count without zero
            // padding (1 to 3 digits), then the absolute string hash codes of the user and
            // computer names. UserName and ComputerName must already be set, because GetHashCode
            // is called on them. Example: a time with 7 ms gives 14 timestamp digits followed by
            // "7", so 15 characters of time come before any hash digits.
            string s = tm.ToString("yyyyMMddHHmmss") + tm.Millisecond.ToString() + Math.Abs(username.GetHashCode()).ToString() + Math.Abs(computername.GetHashCode()).ToString();
            // Cutting to 20 characters keeps the time and only the leading digits of the user name
            // hash. In the 7 ms example that is 15 time characters plus 5 hash digits, so the
            // computer name hash only shows up when the user hash has fewer than 5 digits or the
            // millisecond part is shorter.
            if (s.Length > 20)
                s = s.Substring(0, 20);
            return s;
        }

        /// <summary>
        /// hashed once more checkcode1
        /// </summary>
        /// <param name="code1"></param>
        /// <returns></returns>
        public string GetCheckCode2(string code1)
        {            
            // The result depends only on code1 passed through Utils.GetHashStringFormatMD5; no
            // instance state is read, so the same code1 always gives the same value.
            return Utils.GetHashStringFormatMD5(code1);
        }


        /// <summary>
        /// Chekck code 2 wich is one time MD5 hachsed CheckCode1
        /// </summary>
        [XmlElement]
        public string CheckCode2
        {
            // Backed by checkCodeDst. CalculateID writes it as GetCheckCode2 of CheckCode1, and
            // the setter lets deserialization restore a stored value without recomputing it.
            get
            {
                return checkCodeDst;
            }
            set
            {
                checkCodeDst = value;
            }
        }

        /// <summary>
        /// Chekck code 1 wich is unique string for given email/serialNumber
        /// </summary>
        [XmlElement]
        public string CheckCode1
        {
            // Backed by checkCodeSrc and written by CalculateID from the UTC time at that call; it
            // changes only when CalculateID runs again or a value is assigned.
            get
            {
                return checkCodeSrc;
            }
            set
            {
                checkCodeSrc = value;
            }
        }

        /// <summary>
        /// user name
        /// </summary>
        [XmlElement]
        public string UserName
        {
            get { return username; }
            set { username = value; }
        }

        /// <summary>
        /// Serail number of programm
        /// </summary>
        [XmlElement]
        public string SerialNumber
        {
            get { return serial; }
            set { serial = value; }
        }

        /// <summary>
        /// Pc name
        /// </summary>
        [XmlElement]
        public string ComputerName
        {
            get { return computername; }
            set { computername = value; }
        }

        /// <summary>
        /// PWIN client svn revision
        /// </summary>
        [XmlElement]
        public int SvnRevision
        {
            get { return svnrev; }
            set { svnrev = value; }
        }

        /// <summary>
        /// OS version
        /// </summary>
        [XmlElement]
        public string OSversion
        {
            get { return osvers; }
            set { osvers = value; }
        }

        /// <summary>
        /// Screen resolution
        /// </summary>
        [XmlElement]
        public string ScreenSize
        {
            get { return screensize; }
            set { screensize = value; }
        }

        /// <summary>
        /// Developer flag
        /// </summary>
        [XmlElement]
        public bool Developer
        {
            get { return developer; }
            set { developer = value; }
        }

        /// <summary>
        /// country code Ex: 0407 = germany
        /// </summary>
        [XmlElement]
        public int CountryCode
        {
            // Holds -1 until GetPCIdentificator stores CultureInfo.CurrentCulture.LCID, the
            // numeric locale identifier of the current culture.
            get
            {
                return cntryCode;
            }
            set
            {
                cntryCode = value;
            }
        }


        /// <summary>
        /// Name of mainboard manufacturer
        /// </summary>
        [XmlElement]
        public string MainBoardManufacturer
        {
            get { return mainBoardManufacturer; }                
            set { mainBoardManufacturer = value; } 
        }
        
        /// <summary>
        /// Name of mainboard
        /// </summary>
        [XmlElement]
        public string MainBoardProduct
        {
            get { return mainBoardProduct; }                
            set { mainBoardProduct = value; } 
        }

        /// <summary>
        /// mac address of first nic
        /// </summary>
        [XmlElement]
        public string MACAddress
        {
            get { return mACAddress; }                
            set { mACAddress = value; } 
        }

        /// <summary>
        /// Caption of proccessor
        /// </summary>
        [XmlElement]
        public string ProccessorCaption
        {
            get { return proccessorCaption; }                
            set { proccessorCaption = value; } 
        }

        /// <summary>
        /// name of proccessor
        /// </summary>
        [XmlElement]
        public string ProccessorName
        {
            get { return proccessorName; }                
            set { proccessorName = value; } 
        }

       
         /// <summary>
         /// ID of proccessor
         /// </summary>
        [XmlElement]
        public string ProcessorID
        {
            get { return processorID; }                
            set { processorID = value; } 
        }

        /// <summary>
        /// Name of graphic card
        /// </summary>
        [XmlElement]
        public string GraphicCardName
        {
            get { return graphicCardName; }                
            set { graphicCardName = value; } 
        }


    
        /// <summary>
        /// Unique technical id of this computer
        /// </summary>
        [XmlElement]
        public string ID
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// These placeholder texts remain when GetPCIdentificator is not used or a WMI query yields
        /// no usable row. CalculateID hashes them like real data, so editing them changes the ID of
        /// every machine that reports no such data.
        /// </summary>
        private string mainBoardManufacturer = "no mainboard info";
        private string mainBoardProduct = "no mainboard info";
        private string mACAddress = "no mac info";
        private string proccessorCaption = "no proc info";
        private string proccessorName = "no proc info";
        private string processorID = "no proc info";
        private string graphicCardName = "no video info";
        /// <summary>
        /// -1 marks a country code that was never filled in.
        /// </summary>
        private int cntryCode = -1;

        /// <summary>
        /// Null until CalculateID or deserialization sets it.
        /// </summary>
        private string id;
        private string username;
        private string computername;
        private int svnrev;
        private string osvers;
        private string screensize;
        private bool developer;
        private Bellelio_VersionType versionType = Bellelio_VersionType.normal;
        private string serial;
        private string mail;
        private string checkCodeSrc;
        private string checkCodeDst;

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor; LoadFromString depends on this
        /// one.
        /// </summary>
        public PCIdentificator()
        {

        }


        /// <summary>
        /// Calculate identifing ID...
        /// </summary>
        public void CalculateID()
        {            
            // Only the seven hardware strings go into the hash, appended in a fixed order with no
            // separators. User, serial, mail and the other fields do not affect id, and changing
            // the order or adding a separator would change every ID.
            StringBuilder sb = new StringBuilder();
            sb.Append(mainBoardManufacturer);
            sb.Append(mainBoardProduct);
            sb.Append(mACAddress);
            sb.Append(proccessorCaption);
            sb.Append(ProccessorName);
            sb.Append(processorID);
            sb.Append(graphicCardName);
            id = Utils.GetHashStringFormatMD5(sb.ToString());

            // A new pair of check codes is made on every call, while id stays the same as long as
            // the hardware strings do. This line must run after UserName and ComputerName are set,
            // because GetCheckCode1 hashes both.
            checkCodeSrc = GetCheckCode1(DateTime.UtcNow);
            checkCodeDst = GetCheckCode2(checkCodeSrc);
        }       

        
        /// <summary>
        /// Store ID for this software
        /// </summary>
        private static PCIdentificator current = null;
        /// <summary>
        /// One instance shared across the process. It starts null and nothing in this class assigns
        /// it, so code that reads it must assign it first.
        /// </summary>
        public static PCIdentificator CurrentID
        {
            get
            {
                return current;
            }
            set
            {
                current = value;
            }            
        }

        /// <summary>
        /// Calculate PC identificator...
        /// </summary>

        public static PCIdentificator GetPCIdentificator(string serialNumber, string mail, string generatedKey)
        {
            // Each WMI query below has its own try block. A failing query resets only its own
            // fields to placeholder text, and the remaining queries still run.
            PCIdentificator p = new PCIdentificator();

            ManagementObjectSearcher query = null;


            try
            {
                query = new ManagementObjectSearcher("Select Manufacturer,Product from Win32_BaseBoard");
                
                // Only the first board row is read: both branches end in break, so any later rows
                // are ignored.
                foreach (ManagementObject mo in query.Get())
                {
                    if (mo["Manufacturer"] != null)
                        p.MainBoardManufacturer = mo.GetPropertyValue("Manufacturer").ToString();
                    else
                        p.MainBoardManufacturer = "no mainboard manufacturer Info";

                    if (mo["Product"] != null)
                    {
                        p.MainBoardProduct = mo.GetPropertyValue("Product").ToString();
                        break;
                    }
                    else
                        p.MainBoardProduct = "no mainboard product Info";

                    break;
                }
            }
            catch (Exception )
            {
                p.MainBoardProduct = "no mainboard product Info";
                p.MainBoardManufacturer = "no mainboard manufacturer Info";
            }



            try
            {
                query = new ManagementObjectSearcher("Select MACAddress from Win32_NetworkAdapterConfiguration");

                // Adapters with a null MAC are skipped and the search goes on. If no adapter has a
                // MAC, MACAddress keeps its field default, because generatedKey is used only when
                // the query throws.
                foreach (ManagementObject mo in query.Get())
                {
                    if (mo["MACAddress"] != null)
                    {
                        p.MACAddress = mo.GetPropertyValue("MACAddress").ToString();
                        break;
                    }
                }
            }
            catch (Exception)
            {
                p.MACAddress = generatedKey;
            }
          


            try
            {
                query = new ManagementObjectSearcher("Select Name,Caption,ProcessorID from Win32_Processor");

                // As with the board, only the first processor row is read, so on machines with
                // several CPUs the later ones are ignored.
                foreach (ManagementObject mo in query.Get())
                {

                    if (mo["Caption"] != null)
                        p.ProccessorCaption = mo.GetPropertyValue("Caption").ToString();
                    else
                        p.ProccessorCaption = "no proc caption info";

                    if (mo["name"] != null)
                        p.ProccessorName = mo.GetPropertyValue("name").ToString();
                    else
                        p.ProccessorName = "no proc name info";

                    if (mo["ProcessorID"] != null)
                    {
                        p.ProcessorID = mo.GetPropertyValue("ProcessorID").ToString();
                        break;
                    }
                    else
                        p.ProcessorID = "no proc id info";

                    break;

                }
            }
            catch (Exception)
            {
                // All three processor fields are reset, including any that were read before the
                // exception.
                p.ProcessorID = "no proc id info";
                p.ProccessorName = "no proc name info";
                p.ProccessorCaption = "no proc caption info";
            }



            try
            {
                query = new ManagementObjectSearcher("Select Name from Win32_VideoController");

                // Only the first video controller row is read, whether or not it has a name.
                foreach (ManagementObject mo in query.Get())
                {
                    if (mo["name"] != null)
                    {
                        p.GraphicCardName = mo.GetPropertyValue("Name").ToString();
                        break;
                    }
                    else
                        p.GraphicCardName = "unknown videocard";

                    break;
                }
            }
            catch (Exception)
            {
                p.GraphicCardName = "unknown videocard";
            }



            //set other general identificators...	
            p.ComputerName = System.Environment.MachineName;
            // These values come from the environment, not from WMI, and they are set before
            // CalculateID, whose check code hashes the user and computer names.
            p.UserName = System.Environment.UserName;
            p.CountryCode = CultureInfo.CurrentCulture.LCID;
            p.SerialNumber = serialNumber;
            p.Mail = mail;
            // SvnRevision is set from a fixed literal, not from a value read at runtime.
            p.SvnRevision = 3025;
            // Stored as width:height of the primary monitor, for example 1920:1080.
            p.ScreenSize = SystemInformation.PrimaryMonitorSize.Width.ToString() + ":" + SystemInformation.PrimaryMonitorSize.Height.ToString();
            p.OSversion = System.Environment.OSVersion.VersionString;
            p.VersionType = Program.VersionType;
            // Instances built here always have Developer false; only deserialized or later edited
            // instances can carry true.
            p.Developer = false;

            // CalculateID runs last so the hash sees the final hardware strings and the check
            // codes see the final user and computer names.
            p.CalculateID();
            return p;
        }

        /// <summary>
        /// Load From string
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static PCIdentificator LoadFromString(string s)
        {
            // Any failure, including malformed XML or a null string given to StringReader, is
            // reported through Program.ProgramError and returned as null, so callers must test the
            // result.
            try
            {
                using (StringReader sr = new StringReader(s))
                {
                    XmlSerializer sl = new XmlSerializer(typeof(PCIdentificator));
                    object obj = sl.Deserialize(sr);
                    PCIdentificator ret = obj as PCIdentificator;
                    return ret;
                }
            }
            catch(Exception ex)
            {
                Program.ProgramError(ex);
                return null;
            }
        }
        /// <summary>
        /// Save this profile to string
        /// </summary>
        /// <returns></returns>
        public string SaveToString()
        {
            StringBuilder builder = new StringBuilder();
            try
            {
                // The writer fills builder, so the text is read only after the using block has
                // disposed the writer.
                using (StringWriter sr = new StringWriter(builder))
                {
                    XmlSerializer sl = new XmlSerializer(typeof(PCIdentificator));
                    // Every public read-write property is written, including ID and both check
                    // codes, so a reloaded copy needs no CalculateID call. The static CurrentID is
                    // not serialized.
                    sl.Serialize(sr, this);
                }
                return builder.ToString();
            }
            catch (Exception ex)
            {
                Program.ProgramError(ex);
                return null;
            }
        }
    }
}
