/*
 * Carries one user change, made up of an operation, a user name and user data, as XML through the
 * sync directories. The Load methods read a file's UTF-8 text and deserialize it. SaveToDir picks
 * a free sync_N.xml name, and SaveToFile writes the serialized text without its leading preamble
 * character. Both serialization methods set the static User.SerializationActive flag while they
 * run and clear it again on success and on failure.
 */
namespace PASync
{
    using System;
    using System.IO;
    using System.Xml.Serialization;
    using Data.User;

    public class UserPASyncFile
    {
        private string username;
        /// <summary>
        /// XmlSerializer keeps this default when a file has no Operation element, so such a file is
        /// read as Added.
        /// </summary>
        private UserPASyncOperationType operation = UserPASyncOperationType.Added;
        private User userData;

        public UserPASyncFile()
        {
        }

        private static string UTF8ByteArrayToString(byte[] characters)
        {
            return new System.Text.UTF8Encoding().GetString(characters);
        }

        private static byte[] StringToUTF8ByteArray(string pXmlString)
        {
            return new System.Text.UTF8Encoding().GetBytes(pXmlString);
        }

        /// <summary>
        /// Returns the deserialized object or throws ApplicationException; failures are never
        /// reported here.
        /// </summary>
        public static UserPASyncFile LoadUserPASyncFileFromString(string s)
        {
            try
            {
                User.SerializationActive = true;
                UserPASyncFile objectToRead = null;
                XmlSerializer serializer = new XmlSerializer(typeof(UserPASyncFile));
                System.IO.MemoryStream memStream = new System.IO.MemoryStream(StringToUTF8ByteArray(s));
                System.Xml.XmlTextWriter xmlTextWriter = new System.Xml.XmlTextWriter(memStream, System.Text.Encoding.UTF8);
                System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
                // A document with a DTD, or one that needs an external resolver, makes Deserialize
                // throw, and the catch below wraps that error.
                settings.DtdProcessing = System.Xml.DtdProcessing.Prohibit;
                settings.XmlResolver = null;
                objectToRead = serializer.Deserialize(System.Xml.XmlReader.Create(memStream, settings)) as UserPASyncFile;
                User.SerializationActive = false;
                memStream.Close();
                if (objectToRead != null)
                {
                    return objectToRead;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                // The flag is cleared here as well, so a failed read does not leave it set for
                // later User operations.
                User.SerializationActive = false;
                throw new ApplicationException("deserialization error in LoadUSerPASyncFileFromString", ex);
            }
        }

        /// <summary>
        /// Errors are wrapped twice, so callers get an ApplicationException whose inner exception
        /// is the one thrown by LoadUserPASyncFileFromString.
        /// </summary>
        public static UserPASyncFile LoadUserPASyncFileFromFile(string file)
        {
            try
            {
                string s = System.IO.File.ReadAllText(file, System.Text.Encoding.UTF8);
                UserPASyncFile objectToRead = LoadUserPASyncFileFromString(s);
                return objectToRead;
            }
            catch (Exception ex)
            {
                throw new ApplicationException("deserialization error in LoadTrainingRecordFromFile", ex);
            }
        }

        /// <summary>
        /// Unlike the loaders, this reports a failure through Program.ProgramError and returns null
        /// instead of throwing.
        /// </summary>
        public string SaveToString()
        {
            try
            {
                User.SerializationActive = true;
                string result = null;
                System.IO.MemoryStream memStream = new System.IO.MemoryStream();
                System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(UserPASyncFile));
                System.Xml.XmlTextWriter xmlTextWriter = new System.Xml.XmlTextWriter(memStream, System.Text.Encoding.UTF8);
                serializer.Serialize(xmlTextWriter, this);
                // BaseStream is the same MemoryStream that was created above, and ToArray is taken
                // before the writer closes it.
                memStream = (System.IO.MemoryStream)xmlTextWriter.BaseStream;
                result = UTF8ByteArrayToString(memStream.ToArray());
                xmlTextWriter.Close();
                memStream.Dispose();
                User.SerializationActive = false;
                return result;
            }
            catch (Exception ex)
            {
                User.SerializationActive = false;
                PASync.Program.ProgramError(ex);
                return null;
            }
        }
        /// <summary>
        /// Returns false when SaveToString gave null or the write threw; FileMode.Create overwrites
        /// an existing file of that name.
        /// </summary>
        public bool SaveToFile(FileInfo file)
        {
            try
            {
                string data = SaveToString();
                if (data == null)
                    return false;

                using (System.IO.FileStream fs = new System.IO.FileStream(file.FullName, System.IO.FileMode.Create, System.IO.FileAccess.Write))
                {
                    using (System.IO.BinaryWriter w = new System.IO.BinaryWriter(fs, System.Text.Encoding.UTF8))
                    {
                        // The XML string is encoded with the system ANSI code page and then
                        // converted to UTF-8, so characters outside that code page are lost on the
                        // way. Its first character is the preamble the XML writer put first
                        // (U+FEFF); it is left out, whatever number of bytes the system code page
                        // gives it (one for an ANSI page, three for UTF-8 under Mono).
                        byte[] toSave = System.Text.Encoding.Convert(System.Text.Encoding.Default, System.Text.Encoding.UTF8, System.Text.Encoding.Default.GetBytes(data.Substring(1)));
                        w.Write(toSave); // write without preamble!
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                PASync.Program.ProgramError(new ApplicationException("Error during saving PA sync file into file", ex));
                return false;
            }
        }

        /// <summary>
        /// Probes sync_1.xml, sync_2.xml and so on, and uses the first name not taken; with sync_1
        /// and sync_2 present, it writes sync_3.xml. The result of SaveToFile is discarded, so a
        /// failed write is seen only through ProgramError.
        /// </summary>
        public void SaveToDir(DirectoryInfo dir)
        {
            int c = 1;
            FileInfo fi = new FileInfo(string.Format("{0}\\sync_{1}.xml", dir.FullName, c));
            while (fi.Exists)
            {
                c++;
                fi = new FileInfo(string.Format("{0}\\sync_{1}.xml", dir.FullName, c));
            }
            SaveToFile(fi);
        }

        /* properties */
        [XmlElement()]
        public string UserName
        {
            get
            {
                return this.username;
            }
            set
            {
                this.username = value;
            }
        }
        [XmlElement()]
        public UserPASyncOperationType Operation
        {
            get
            {
                return this.operation;
            }
            set
            {
                this.operation = value;
            }
        }
        /// <summary>
        /// The user is written as a nested element named "data", which the loaders read back into
        /// User.
        /// </summary>
        [XmlElement("data")]
        public User UserData
        {
            get
            {
                return this.userData;
            }
            set
            {
                this.userData = value;
            }
        }
    }
}
