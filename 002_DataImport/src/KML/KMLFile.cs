/*
 * Imports KML files as a file-only source. PreviewRecords passes every selected path to
 * LoadKMLFile. That method asks KML.KMLDecode for a table whose LINES entry lists line tables,
 * each holding COORDINATES tables with LNG and LAT strings. All points of a file become one
 * record, which goes to AddRecord.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Data;

namespace DataImport.KML
{
    public class KMLFile : ImportDataObject
    {
        /// <summary>
        /// Reset to 0 for each PreviewRecords run; each file that loads takes the next value.
        /// </summary>
        private int nRecordId;

        public KMLFile() // Konstruktor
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

            DescrFile = KMLResources.DescrFile;
            FileFilter = KMLResources.FileFilter;


            devicetype = enumDeviceType.KML;
            comm_interface = enumCommInterface.File;

            nRecordId = 0;

        }

        // VIRTUAL aus der ImportDataObject Klasse

        public override int Save()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override int DeleteRecords()
        {
            throw new Exception("The method or operation is not implemented.");

        }

        public override int LoadRecords()
        {
            throw new Exception("The method or operation is not implemented.");
        }



        public override int PreviewRecords(bool bIsRouteImport)
        {

            if (comm_interface == enumCommInterface.File)
            {
                nRecordId = 0;
                // Every path is loaded whatever its extension, and the return value is ignored.
                // Exceptions are not caught here, so one throwing file ends the loop and reaches
                // the caller.
                foreach (string file in FilePath)
                {
                    LoadKMLFile(file, bIsRouteImport);
                }
            }
            return 0;
        }


        // Importiert die angegebene KML Datei

        private bool LoadKMLFile(string filename, bool bIsRouteImport)
        {
            KML obj = new KML();

            double dLongitude = 0;
            double dLatitude = 0;

            DataImportRecord track = new DataImportRecord();
            // Note holds a fixed resource text, which is later copied to DeviceName too.
            track.Note = KMLResources.FileName;


            Hashtable tbl = obj.KMLDecode(filename);
            List<Hashtable> lines = (List<Hashtable>)tbl["LINES"];
            List<Hashtable> coordinates;

            // Points from every line go into one sample list in order, and only the position is
            // set on each sample.
            foreach (Hashtable line in lines)
            {

                coordinates = (List<Hashtable>)line["COORDINATES"];

                foreach (Hashtable p in coordinates)
                {
                    DataImportRecordSample pts = new DataImportRecordSample();

                    // KML writes a decimal point whatever the culture. Unparsable values
                    // become 0.
                    if (!double.TryParse((string)p["LNG"], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dLongitude))
                        dLongitude = 0;

                    if (!double.TryParse((string)p["LAT"], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dLatitude))
                        dLatitude = 0;

                    pts.GPS.SetPosition(dLongitude, dLatitude);

                    track.Samples.Add(pts);
                }


            }


            track.DeviceName = track.Note;
            track.DeviceTypeId = Data.DeviceBrands.file_kml;
            // The ID is taken only after all points are read, so a file that throws earlier uses
            // none.
            track.RecordID = nRecordId++;

            AddRecord(track, bIsRouteImport);

            return true;

        }

    }

}
