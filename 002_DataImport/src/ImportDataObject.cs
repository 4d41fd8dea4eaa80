/*
 * Holds the settings and results of one data import: device type, communication interface, which
 * interfaces are supported and a display description for each, chosen files, COM port, IP address,
 * time zone, user, and the imported records. The virtual load, preview, save and delete methods
 * all return -1 here, so subclasses override them. A file-based importer can pass a per-file
 * reader to PreviewFileRecords. That method walks FilePath, numbers each record and adds it
 * through AddRecord, which sets the record's flags before appending it to the shared list.
 * ParseDouble accepts a dot or a comma as the decimal mark.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Linq;

namespace DataImport
{
    public class ImportDataObject
    {
        enumCommInterface nCommInterface ;
        enumDeviceType nDeviceType ;

        Data.User.User usUserProfile ;
        /// <summary>
        /// Created in the constructor and handed out unwrapped by Records, so this class and its
        /// callers share one list. Nothing here ever clears it.
        /// </summary>
        List<DataImportRecord> lstRecords = null;

        string szUserName;

        bool bCanConnectViaCOM;
        bool bCanConnectViaUSB;
        bool bCanConnectViaANT;
        bool bCanConnectViaTCPIP;
        bool bCanConnectViaIRDA;
        bool bCanConnectViaBlueTooth;
        bool bCanConnectViaFile;
        bool bCanConnectViaRegDevice;

        string strDescrCOM = null;
        string strDescrUSB = null;
        string strDescrANT = null;
        string strDescrTCPIP = null;
        string strDescrIRDA = null;
        string strDescrBlueTooth = null;
        string strDescrRegDevice = null;
        string strDescrFile = null;
        nint hOwner = new nint();
        string strFileFilter;
        string strComPort = null;

        /// <summary>
        /// Accumulates paths because the FilePath setter appends. Assigning twice keeps both sets
        /// until ClearFiles empties the list.
        /// </summary>
        List<string> strFilePath = new List<string>();
        string strIPAddress;
        int nTimeZone;

        /// <summary>
        /// The defaults describe a Polar device read over USB, with COM1 as the port and an HRM
        /// description for files. Only USB is marked as supported; the other interfaces stay false
        /// until set. FileFilter is left unset.
        /// </summary>
        public ImportDataObject()
        {
            lstRecords = new List<DataImportRecord>();
            nDeviceType = enumDeviceType.Polar;
            nCommInterface = enumCommInterface.USB;
            strComPort = "COM1";
            DescrFile = "HRM files (*.hrm)";

            bCanConnectViaANT = false;
            bCanConnectViaUSB = true;
            bCanConnectViaCOM = false;
            bCanConnectViaTCPIP = false;
            bCanConnectViaIRDA = false;
            bCanConnectViaBlueTooth = false;
            bCanConnectViaFile = false;
            bCanConnectViaRegDevice = false;
            nTimeZone = 0;

        }

        public string UserName
        {
            set { szUserName = value; }
            get { return szUserName; }
        }
        public string IPAddress
        {
            set { strIPAddress = value; }
            get { return strIPAddress; }
        }
        public string[] FilePath
        {
            // Appends rather than replaces. Assigning a null array throws from the foreach.
            set { foreach (string s in value) strFilePath.Add(s); }
            // Returns a fresh array, so changing the result does not alter the stored paths.
            get { return strFilePath.ToArray<string>(); }
        }
        public bool CanConnectViaUSB
        {
            set { bCanConnectViaUSB = value; }
            get { return bCanConnectViaUSB; }
        }
        public bool CanConnectViaCOM
        {
            set { bCanConnectViaCOM = value; }
            get { return bCanConnectViaCOM; }
        }
        public bool CanConnectViaANT
        {
            set { bCanConnectViaANT = value; }
            get { return bCanConnectViaANT; }
        }
        public bool CanConnectViaIrDA
        {
            set { bCanConnectViaIRDA = value; }
            get { return bCanConnectViaIRDA; }
        }
        public bool CanConnectViaTCPIP
        {
            set { bCanConnectViaTCPIP = value; }
            get { return bCanConnectViaTCPIP; }
        }
        public bool CanConnectViaBlueTooth
        {
            set { bCanConnectViaBlueTooth = value; }
            get { return bCanConnectViaBlueTooth; }
        }
        public bool CanConnectViaFile
        {
            set { bCanConnectViaFile = value; }
            get { return bCanConnectViaFile; }
        }
        public string FileFilter
        {
            set { strFileFilter = value; }
            get { return strFileFilter; }
        }
        public bool CanConnectViaRegDevice
        {
            set { bCanConnectViaRegDevice = value; }
            get { return bCanConnectViaRegDevice; }
        }
        public String DescrCOM
        {
            set { strDescrCOM = value; }
            get { return strDescrCOM; }
        }
        public String DescrANT
        {
            set { strDescrANT = value; }
            get { return strDescrANT; }
        }
        public String DescrUSB
        {
            set { strDescrUSB = value; }
            get { return strDescrUSB; }
        }
        public String DescrIrDA
        {
            set { strDescrIRDA = value; }
            get { return strDescrIRDA; }
        }
        public String DescrTCPIP
        {
            set { strDescrTCPIP = value; }
            get { return strDescrTCPIP; }
        }
        public String DescrFile
        {
            set { strDescrFile = value; }
            get { return strDescrFile; }
        }
        public String DescrBluetooth
        {
            set { strDescrBlueTooth = value; }
            get { return strDescrBlueTooth; }
        }
        public String DescrRegDevice
        {
            set { strDescrRegDevice = value; }
            get { return strDescrRegDevice; }
        }

        public nint BlockedHwnd
        {
            set { hOwner = value; }
            get { return hOwner; }
        }
        public String COMPort
        {
            set { strComPort = value; }
            get { return strComPort; }
        }

        public enumCommInterface comm_interface
        {
            set { nCommInterface = value; }
            get { return nCommInterface; }
        }

        public enumDeviceType devicetype
        {
            set { nDeviceType = value; }
            get { return nDeviceType; }
        }
        public Data.User.User user
        {
            set { usUserProfile = value; }
            get { return usUserProfile; }
        }

        /// <summary>
        /// Returns the live list, not a copy.
        /// </summary>
        public List<DataImportRecord> Records
        {
            get { return lstRecords; }
        }
        public int TimeZone
        {
            set { nTimeZone = value; }
            get { return nTimeZone; }
        }
        /// <summary>
        /// Returns false and adds nothing when the record is null. Otherwise it sets the record's
        /// flags from the route-import switch before appending, so every record stored this way has
        /// been through SetFlags.
        /// </summary>
        public virtual bool AddRecord(DataImportRecord recNew, Boolean bIsRouteImport)
        {
            if ((lstRecords != null) && (recNew != null))
            {
                recNew.SetFlags(bIsRouteImport);
                lstRecords.Add(recNew);
                return true;
            }
            return false;
        }
        /// <summary>
        /// This and the following import and save operations return -1 in this class. A subclass
        /// that does not override one keeps that result.
        /// </summary>
        public virtual int SaveToFile(String szFileName, Data.Record.TrainingRecord record, int nFormat)
        {
            return -1;
        }

        public virtual int SaveToFile()
        {
            return -1;
        }

        public virtual int Save()
        {
            return -1;
        }

        public virtual int LoadRecords()
        {
            return -1;
        }

        public virtual int PreviewRecords(Boolean bIsRouteImport)
        {
            return -1;
        }

        /// <summary>
        /// Preview of the file importers that read one record a file: 0; -1 when the interface is not
        /// File; -2 when a file gives no record or fails (the error is reported).
        /// </summary>
        protected int PreviewFileRecords(Boolean bIsRouteImport, Func<string, DataImportRecord> read)
        {
            // Any interface other than File returns -1 before the file list or records are
            // touched.
            if (comm_interface != enumCommInterface.File)
                return -1;

            // Ids are numbered from 0 in file order, so three files give ids 0, 1 and 2. A second
            // call restarts at 0 even though earlier records stay in the list.
            int recordId = 0;
            foreach (string file in FilePath)
            {
                DataImportRecord rec;
                try
                {
                    rec = read(file);
                }
                catch (Exception ex)
                {
                    // A reader that throws is reported here and ends the loop with -2. Records
                    // from earlier files remain added.
                    Data.Program.ProgramError(ex);
                    return -2;
                }
                // A null record also ends the loop with -2, but without a report. Files after it
                // are not read.
                if (rec == null)
                    return -2;
                rec.RecordID = recordId++;
                AddRecord(rec, bIsRouteImport);
            }
            return 0;
        }

        public virtual int DeleteRecords()
        {
            return -1;
        }

        public void ClearFiles()
        {
            // Only the path list is cleared; imported records are kept.
            this.strFilePath.Clear();
        }

        protected Boolean ParseDouble(String value, out double dRet)
        {
            // Commas become dots first, so "3,5" and "3.5" both parse with the invariant culture
            // as 3.5.
            value = value.Replace(",", ".");
            if (!Double.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out dRet))
            {
                // When the invariant parse fails, dots are turned back into commas and the current
                // culture gets a second try. dRet holds the result of that last attempt.
                value = value.Replace(".", ",");
                return Double.TryParse(value, out dRet);
            }

            return true;
        }
    }
}
