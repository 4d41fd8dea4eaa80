/*
 * Builds a serializable record of one program error: a user message plus every nested exception
 * message, the outermost stack trace, module name, shell count and the constant from SvnRevision.
 * Both dates are kept as seconds after 1 January 1900 in double fields. The DateTime properties
 * convert to and from those seconds and are left out of the XML. Their raw double twins are what
 * actually gets serialized. The parameterless constructor lets XmlSerializer rebuild an instance
 * and fill it through the property setters.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace Data.Error
{
    public class ProgramError
    {
        double errDate;
        double bellelioStartDate;
        int shellCount;
        int svn;


        string module = string.Empty;
        string message = string.Empty;
        string stackTrace = string.Empty;

        public ProgramError()
        {

        }


        [XmlElement]
        public int SVN
        {
            get { return svn; }
            set { svn = value; }
        }

        /// <summary>
        /// Messages are appended in order, outer first. Each is followed by a newline, and the user
        /// message comes first when it is not empty. With no message and no exception, Message
        /// stays empty and StackTrace stays empty.
        /// </summary>
        public ProgramError(string usrMessage, Exception origException, string moduleName, DateTime startTime, int shellCount)
        {
            this.module = moduleName;
            this.ErrorDate = DateTime.Now;
            this.BellelioStartDate = startTime;
            this.shellCount = shellCount;
            this.svn = SvnRevision.REVISION;

            if (string.IsNullOrEmpty(usrMessage) == false) message = usrMessage + Environment.NewLine;
            if (origException != null)
            {
                // Walks the InnerException chain so that every wrapped cause is recorded, not just
                // the top one; the stack trace is taken only from the outermost exception.
                Exception exPos = origException;
                while (exPos != null)
                {
                    message += exPos.Message + Environment.NewLine;
                    exPos = exPos.InnerException;
                }

                this.stackTrace = origException.StackTrace;
            }
        }


        [XmlIgnore]
        public DateTime ErrorDate
        {
            // Rebuilds the date by adding the stored seconds to 1 January 1900; for example, a
            // stored 86400 gives 2 January 1900.
            get { return new DateTime(1900, 1, 1, 0, 0, 0, 0).AddSeconds(errDate); }
            set { errDate = value.Subtract(new DateTime(1900, 1, 1, 0, 0, 0, 0)).TotalSeconds; }
        }
        /// <summary>
        /// Holds the same seconds as ErrorDate; this element name is the one written to XML.
        /// </summary>
        [XmlElement("ErrorDateVal")]
        public double ErrorDateValue
        {
            get { return errDate; }
            set { errDate = value; }
        }

        [XmlIgnore]
        public DateTime BellelioStartDate
        {
            get { return new DateTime(1900, 1, 1, 0, 0, 0, 0).AddSeconds(bellelioStartDate); }
            set { bellelioStartDate = value.Subtract(new DateTime(1900, 1, 1, 0, 0, 0, 0)).TotalSeconds; }
        }

        [XmlElement]
        public double BellelioStartDateValue
        {
            get { return bellelioStartDate; }
            set { bellelioStartDate = value; }
        }

        [XmlElement]
        public int ShellCount
        {
            get { return shellCount; }
            set { shellCount = value; }
        }



        [XmlElement]
        public string Module
        {
            get { return module; }
            set { module = value; }
        }

        [XmlElement]
        public string Message
        {
            get { return message; }
            set { message = value; }
        }

        [XmlElement]
        public string StackTrace
        {
            get { return stackTrace; }
            set { stackTrace = value; }
        }
    }
}
