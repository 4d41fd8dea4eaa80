/*
 * Imports GPX files as a file-only source. PreviewRecords walks the selected paths, and
 * LoadGPXFile reads each file's text with an encoding picked from its XML declaration and loads it
 * into an XmlDocument. When parsing fails it retries with a rewritten declaration. GPX2File.Decode
 * then turns the document into one record, which goes to AddRecord. nRecordId is the counter
 * shared by all files of one preview run and is advanced by Decode. Errors are reported through
 * Program.ProgramError rather than thrown to the caller.
 */
using System;
using System.Text;
using Data;
using System.IO;
using System.Xml;

namespace DataImport.Gpx
{
    public class GPXFile : ImportDataObject
    {
        /// <summary>
        /// Next record ID; it is reset to 0 at the start of each PreviewRecords and passed by
        /// reference to Decode, which takes one per file.
        /// </summary>
        private int nRecordId;

        public GPXFile() // Konstruktor
        {

            // Only file connection is enabled; the device type and interface set below mark the
            // object as a GPX file source.
            CanConnectViaUSB = false;
            CanConnectViaIrDA = false;
            CanConnectViaFile = true;
            CanConnectViaCOM = false;
            CanConnectViaANT = false;
            CanConnectViaBlueTooth = false;
            CanConnectViaTCPIP = false;
            CanConnectViaRegDevice = false;

            COMPort = "COM1";

            DescrFile = GpxResources.DescrFile;
            FileFilter = GpxResources.FileFilter;


            devicetype = enumDeviceType.GPX;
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
            try
            {

                // Any interface other than File does nothing and returns 0.
                if (comm_interface == enumCommInterface.File)
                {
                    // IDs restart at 0 for each preview, so two files in one run get 0 and 1.
                    nRecordId = 0;
                    foreach (string file in FilePath)
                    {
                        // A path is taken when ".GPX" appears anywhere in it, ignoring case, so
                        // "ride.gpx" and "ride.GPX.old" both pass; other paths are skipped without
                        // notice.
                        if (file.ToUpper().IndexOf(".GPX") >= 0)
                        {

                            // The first file that fails to load ends the run with -1; records
                            // already added from earlier files stay.
                            if (!LoadGPXFile(file, bIsRouteImport))
                                return -1;

                        }

                    }
                }

                return 0;
            }
            catch (Exception ex)
            {
                Program.ProgramError(ex);
                return -1;
            }
        }


        // Importiert die angegebene GPX Datei

        private bool LoadGPXFile(string filename, bool bIsRouteImport)
        {
            // myFile is replaced several times below; each old reader is closed first, and the
            // finally block closes whichever reader is current.
            StreamReader myFile = null;

            try
            {

                bool bStop = true;
                string sLine = "";
                string charset = "";
                bool bFindHeader = false;

                bool bFound = false;

                myFile = new StreamReader(filename, Encoding.UTF8);

                // Lese die GPX Datei und findet die Charset um das ganze
                // richtig lesen

                while (bStop && !myFile.EndOfStream)
                {
                    // Blank lines are skipped and only the first non-empty line is examined,
                    // because bStop is cleared after it.
                    sLine = myFile.ReadLine();

                    if (sLine.Length > 0)
                    {

                        int nPos;

                        nPos = sLine.IndexOf("encoding=");
                        if (nPos >= 0)
                        {
                            // nPos + 9 is the opening quote, so the name starts at nPos + 10 and
                            // the closing quote is searched from nPos + 11: encoding="UTF-8"
                            // yields UTF-8.
                            int nEndPos = sLine.IndexOf("\"", nPos + 11);
                            if (nEndPos >= 0)
                            {
                                charset = sLine.Substring(nPos + 10, nEndPos - nPos - 10);
                                // The reader is reopened from the start in the chosen encoding, so
                                // the later full read includes this first line again.
                                myFile.Close();

                                switch (charset.ToUpper())
                                {
                                    case "UTF-8":
                                        myFile = new StreamReader(filename, Encoding.UTF8);
                                        break;

                                    case "UTF-7":
                                        myFile = new StreamReader(filename, Encoding.UTF7);
                                        break;

                                    case "UTF-32":
                                        myFile = new StreamReader(filename, Encoding.UTF8);
                                        break;

                                    case "UNICODE":
                                        myFile = new StreamReader(filename, Encoding.Unicode);
                                        break;

                                    case "ASCII":
                                        myFile = new StreamReader(filename, Encoding.ASCII);
                                        break;

                                    default:
                                        // Names not listed fall back to UTF-8.
                                        myFile = new StreamReader(filename, Encoding.UTF8);
                                        break;

                                }
                            }
                            // bFindHeader is set whenever encoding= appears, even without a
                            // closing quote. In that case the reader is not reopened, and the
                            // later read starts after this first line.
                            bFindHeader = true;
                        }

                        nPos = sLine.IndexOf("<?xml");

                        if (nPos >= 0)
                        {
                            bFound = true;
                        }

                        bStop = false;

                    }
                }

                // Without an encoding attribute, the file is read as UTF-8 and copied into memory.
                // A UTF-8 declaration is put in front only when the first line holds no <?xml at
                // all.
                if (!bFindHeader)
                {

                    MemoryStream ms1 = new MemoryStream();
                    StreamWriter writer1 = new StreamWriter(ms1);

                    if (!bFound)
                    {

                        writer1.WriteLine("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                        writer1.Flush();
                    }

                    myFile.Close();
                    myFile = new StreamReader(filename, Encoding.UTF8);

                    writer1.Write(myFile.ReadToEnd());
                    writer1.Flush();

                    myFile.Close();

                    myFile = new StreamReader(ms1, Encoding.UTF8);

                    // Writing left ms positioned at its end, so it is rewound; the new reader has
                    // buffered nothing yet, so no discard is needed.
                    myFile.BaseStream.Seek(0, SeekOrigin.Begin);


                }



                XmlDocument doc = new XmlDocument();
                // With the resolvers set to null, external DTDs and entities are not fetched. With
                // namespaces off, names stay as written, prefixes included, which is what Decode's
                // name comparisons see.
                doc.XmlResolver = null;

                StringReader stringReader = null;
                XmlTextReader xm = null;

                // Lese die Datei
                try
                {

                    // The first attempt parses whatever text the reader has left.
                    stringReader = new StringReader(myFile.ReadToEnd());
                    xm = new XmlTextReader(stringReader);
                    xm.Namespaces = false;
                    xm.XmlResolver = null;
                    doc.Load(xm);
                }
                catch (XmlException)
                {

                    stringReader = null;
                    // Seeking the base stream does not clear the StreamReader's buffer, so
                    // the buffered data is discarded before reading from the start again.
                    myFile.BaseStream.Seek(0, SeekOrigin.Begin);
                    myFile.DiscardBufferedData();

                    string sXmlContent = myFile.ReadLine();
                    // nLenght is where ?> sits in the first line. Since that line starts the
                    // content, the same offset cuts the old declaration from the full text: ?> at
                    // index 41 keeps text from index 43 on.
                    int nLenght = sXmlContent.IndexOf("?>");

                    if (nLenght < 0)
                        nLenght = -2;

                    MemoryStream ms = new MemoryStream();
                    StreamWriter writer = new StreamWriter(ms);


                    writer.WriteLine("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                    writer.Flush();

                    // Skips past "?>" and prepends a fresh UTF-8 declaration. When no "?>"
                    // exists, -2 + 2 gives offset 0, so the whole content is kept.
                    myFile.BaseStream.Seek(0, SeekOrigin.Begin);
                    myFile.DiscardBufferedData();
                    writer.Write(myFile.ReadToEnd().Substring(nLenght + 2));
                    writer.Flush();
                    ms.Seek(0, SeekOrigin.Begin);

                    // The second attempt parses the UTF-8 bytes written under the new declaration;
                    // if that fails, the code falls through to the ASCII attempt.
                    xm = new XmlTextReader(ms);
                    xm.Namespaces = false;
                    xm.XmlResolver = null;

                    try
                    {
                        doc.Load(xm);
                    }
                    catch (Exception)
                    {

                        stringReader = null;
                        myFile.BaseStream.Seek(0, SeekOrigin.Begin);
                        myFile.DiscardBufferedData();

                        sXmlContent = myFile.ReadLine();
                        nLenght = sXmlContent.IndexOf("?>");

                        if (nLenght < 0)
                            nLenght = -2;

                        ms = new MemoryStream();
                        writer = new StreamWriter(ms);


                        // The third attempt makes the same cut under an ASCII declaration. If this
                        // load also fails, the exception reaches the outer catch and the file
                        // counts as failed.
                        writer.WriteLine("<?xml version=\"1.0\" encoding=\"ASCII\"?>");
                        writer.Flush();

                        myFile.BaseStream.Seek(0, SeekOrigin.Begin);
                        myFile.DiscardBufferedData();
                        writer.Write(myFile.ReadToEnd().Substring(nLenght + 2));
                        writer.Flush();
                        ms.Seek(0, SeekOrigin.Begin);

                        xm = new XmlTextReader(ms);
                        xm.Namespaces = false;
                        xm.XmlResolver = null;

                        doc.Load(xm);

                    }





                }

                Gpx.GPX2File convert = new Gpx.GPX2File();

                DataImportRecord track = null;
                try
                {
                    // A decode failure is reported, but the file still counts as loaded: nothing
                    // is added, the run continues, and the ID Decode already took is not reused.
                    track = convert.Decode(doc, ref nRecordId);
                }
                catch (Exception ex)
                {
                    Program.ProgramError(ex);
                }
                if (track != null)
                {
                    // Every decoded GPX record gets SportID 3 before AddRecord receives it
                    // together with the route flag.
                    track.SportID = 3;
                    AddRecord(track, bIsRouteImport);
                }

                return true;

            }

            catch (Exception ex)
            {
                Program.ProgramError(ex);
                return false;
            }
            finally
            {
                // This closes whichever reader is current, including the memory-backed ones.
                if (myFile != null)
                    myFile.Close();
            }

        }
    }

}
