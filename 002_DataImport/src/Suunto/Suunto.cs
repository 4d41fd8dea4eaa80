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
            return PreviewFileRecords(bIsRouteImport, file => new DataImport.XML.XMLParser().ReadLog(file, DeviceBrands.suunto));
        }
    }
}
