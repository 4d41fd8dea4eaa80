/*
 * Keeps a list of recorded program errors and moves it to and from XML with XmlSerializer.
 * SaveToString turns the whole manager into text, SaveToFile writes that text to a file, and Save
 * picks the file under the data path. Loading goes the other way, from file text through
 * LoadProgramErrorManagerFromString. ContainsError looks for a matching entry by stack trace, or
 * by message for stored entries that have no stack trace.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml.Serialization;

namespace Data.Error
{
    public class ProgramErrorManager
    {
        /// <summary>
        /// Exposed only through a getter; when reading, XmlSerializer fills a get-only list by
        /// adding items to this existing instance.
        /// </summary>
        private List<ProgramError> errors = new List<ProgramError>();

        [XmlArray]
        public List<ProgramError> Errors
        {
            get { return errors; }
        }

        /// <summary>
        /// An incoming error with a null or empty stack trace never matches, even when an identical
        /// message is already stored.
        /// </summary>
        public bool ContainsError(ProgramError e) {

            if (string.IsNullOrEmpty(e.StackTrace))
                return false;

            // A stored error with no stack trace is compared by message instead, lower-cased on
            // both sides. A stored error with neither a stack trace nor a message is skipped.
            foreach (ProgramError t in errors)
            { 
                //nekdy se muzou zprevy navzajem jenom lisit
                if (string.IsNullOrEmpty(t.StackTrace))
                {
                    if (string.IsNullOrEmpty(t.Message))
                        continue;
                    if (t.Message.ToLower().CompareTo(e.Message.ToLower()) == 0)
                        return true;
                    continue;
                }

                // Both traces are lower-cased, so traces that differ only in letter case count as
                // the same error.
                if (t.StackTrace.ToLower().CompareTo(e.StackTrace.ToLower()) == 0)
                    return true;
            }
            return false;
        }

        public void Save()
        {
            string path = Utils.GetDataPath();
            // The file name is appended to the data path exactly as returned, with no separator
            // added here.
            SaveToFile(new FileInfo(path + "errors.xml"));
        }

        public string SaveToString()
        {
            StringBuilder str = new StringBuilder();
            // Any serialization failure is swallowed and reported as a null result, which
            // SaveToFile checks before touching the file.
            try
            {
                using (TextWriter w = new StringWriter(str))
                {
                    XmlSerializer s = new XmlSerializer(typeof(ProgramErrorManager));
                    // Serializes this instance together with its Errors list; a new XmlSerializer
                    // is built on every call.
                    s.Serialize(w, this);
                }
                return str.ToString();
            }
            catch
            {
                return null;
            }
        }

        public bool SaveToFile(FileInfo file)
        {
            try
            {
                // FileMode.Create truncates an existing file, so it is opened only once
                // SaveToString has succeeded.
                string xmlText = SaveToString();
                if (xmlText == null)
                    return false;
                // A StreamWriter with no explicit encoding writes UTF-8, which matches the UTF-8
                // read in LoadProgramErrorManagerFromFile.
                using (FileStream s = new FileStream(file.FullName, FileMode.Create, FileAccess.Write))
                {
                    using (StreamWriter w = new StreamWriter(s))
                    {
                        w.Write(xmlText);
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static ProgramErrorManager LoadProgramErrorManagerFromFile(string file)
        {
           

            // Failures from reading the file and from parsing are both wrapped. A parse failure
            // therefore arrives as an ApplicationException whose inner exception is the
            // ApplicationException thrown by LoadProgramErrorManagerFromString.
            try
            {
                string all = System.IO.File.ReadAllText(file, Encoding.UTF8);
                ProgramErrorManager m = ProgramErrorManager.LoadProgramErrorManagerFromString(all);
                return m;
            }
            catch (Exception e)
            {
                throw new ApplicationException("deserialization error in ProgramErrorManager - LoadFromFile", e);
            }
        }
        public static ProgramErrorManager LoadProgramErrorManagerFromString(string s)
        {
            try
            {
                using (StringReader w = new StringReader(s))
                {
                    // The serializer is built for the manager type, so the result is either a
                    // ProgramErrorManager or an exception wrapped below.
                    XmlSerializer x = new XmlSerializer(typeof(ProgramErrorManager));
                    object o = x.Deserialize(w);
                    return o as ProgramErrorManager;
                }
            }
            catch (Exception e)
            {
                throw new ApplicationException("deserialization error in LoadProgramErrorManagerFromString", e);
            }
        }



    }
}
