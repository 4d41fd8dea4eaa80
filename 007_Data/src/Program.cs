/*
 * Acts as a static hub for program-wide settings and error reporting. Any code can call
 * ProgramError, and the call is forwarded to whoever subscribed to onProgramError. If nobody has
 * subscribed, the report is silently dropped.
 */
using System;
using System.Xml.Serialization;

namespace Data
{
    public static  class Program
    {
        static Bellelio_VersionType versionType = Bellelio_VersionType.normal;

        public static event ErrorInput onProgramError;

        public static Bellelio_VersionType VersionType
        {
            get { return Program.versionType; }
            set { Program.versionType = value; }
        }

        /// <summary>
        /// The check against null lets errors raised before any handler is attached pass without
        /// throwing.
        /// </summary>
        public static void ProgramError(string usrMsg, Exception origException)
        {
            if (onProgramError != null)
                onProgramError(usrMsg, origException);


        }

        /// <summary>
        /// The two shorter overloads pass null for whichever argument is missing.
        /// </summary>
        public static void ProgramError(string usrMsg)
        {
            ProgramError(usrMsg, null);
        }

        public static void ProgramError(Exception origException)
        {
            ProgramError(null, origException);
        }



        public static PCIdentificator ID
        {
            get { return PCIdentificator.CurrentID; }
        }
    }
}
