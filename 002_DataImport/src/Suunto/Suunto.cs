using System;
using Data;

namespace DataImport.Suunto
{
    /// <summary>
    /// Suunto training files (.c2d). Their layout is not publicly described; they are read as the
    /// Suunto XML log that XMLParser reads, and any other content is refused.
    /// </summary>
    public class Suunto : ImportDataObject
    {
        private int nRecordId;

        public Suunto()
        {
            CanConnectViaUSB = false;
            CanConnectViaIrDA = false;
            CanConnectViaFile = true;
            CanConnectViaCOM = false;
            CanConnectViaANT = false;
            CanConnectViaBlueTooth = false;
            CanConnectViaTCPIP = false;
            CanConnectViaRegDevice = false;

            COMPort = "COM1";

            DescrFile = "Suunto files";
            FileFilter = "Suunto files (*.c2d)|*.c2d";

            devicetype = enumDeviceType.GeneralFile;
            comm_interface = enumCommInterface.File;
        }

        /// <summary>
        /// Returns 0, -1 when the interface is not File, -2 for a file that cannot be read.
        /// </summary>
        public override int PreviewRecords(bool bIsRouteImport)
        {
            if (comm_interface != enumCommInterface.File)
                return -1;

            nRecordId = 0;
            DataImport.XML.XMLParser reader = new DataImport.XML.XMLParser();
            foreach (string file in FilePath)
            {
                DataImportRecord rec;
                try
                {
                    rec = reader.ReadLog(file, DeviceBrands.suunto);
                }
                catch (Exception ex)
                {
                    Program.ProgramError(ex);
                    return -2;
                }
                if (rec == null)
                    return -2;
                rec.RecordID = nRecordId++;
                AddRecord(rec, bIsRouteImport);
            }
            return 0;
        }
    }
}
