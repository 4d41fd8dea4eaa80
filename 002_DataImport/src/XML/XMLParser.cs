using System;
using System.Xml;
using Data;

namespace DataImport.XML
{
    /// <summary>
    /// Suunto XML logs (.xml, as the watch software exports them): one record per file, the
    /// Header giving the start (DateTime) and energy (J), each Sample element a sample in SI
    /// units: Time s, HR and Cadence Hz, Speed m/s, Distance m, Altitude m, Power W,
    /// Temperature K, Latitude and Longitude in radians. Samples without a Time (events) are
    /// skipped.
    /// </summary>
    public class XMLParser : ImportDataObject
    {

        public XMLParser()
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

            DescrFile = "Suunto XML files";
            FileFilter = "Suunto XML files (*.xml)|*.xml";

            devicetype = enumDeviceType.GeneralFile;
            comm_interface = enumCommInterface.File;
        }

        /// <summary>
        /// Returns 0, -1 when the interface is not File, -2 for a file that is no Suunto log.
        /// </summary>
        public override int PreviewRecords(bool bIsRouteImport)
        {
            return PreviewFileRecords(bIsRouteImport, file => ReadLog(file, DeviceBrands.suuntoxml));
        }

        /// <summary>
        /// Reads one log; null when the file has neither a Header nor samples.
        /// </summary>
        internal DataImportRecord ReadLog(string file, DeviceBrands brand)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(file);

            XmlNodeList headers = doc.GetElementsByTagName("Header", "*");
            XmlNodeList samples = doc.GetElementsByTagName("Sample", "*");
            if (headers.Count == 0 && samples.Count == 0)
                return null;

            DataImportRecord rec = new DataImportRecord();
            rec.DeviceTypeId = brand;
            rec.Note = "Suunto";
            rec.DeviceName = rec.Note;
            double dValue;

            if (headers.Count > 0)
            {
                foreach (XmlNode h in headers[0].ChildNodes)
                {
                    if (h.LocalName == "DateTime")
                        rec.StartTime = XmlConvert.ToDateTime(h.InnerText, XmlDateTimeSerializationMode.Local);
                    if (h.LocalName == "Energy" && ParseDouble(h.InnerText, out dValue))
                        rec.Calories = dValue / 4184.0;
                    if (h.LocalName == "Distance" && ParseDouble(h.InnerText, out dValue))
                        rec.Distance = dValue;
                    if (h.LocalName == "Ascent" && ParseDouble(h.InnerText, out dValue))
                        rec.Ascending = dValue;
                }
            }

            double lastTime = 0;
            foreach (XmlNode sample in samples)
            {
                DataImportRecordSample s = new DataImportRecordSample();
                bool hasTime = false;
                double lat = 0, lon = 0;
                foreach (XmlNode v in sample.ChildNodes)
                {
                    if (!ParseDouble(v.InnerText, out dValue))
                        continue;
                    switch (v.LocalName)
                    {
                        case "Time": lastTime = dValue; hasTime = true; break;
                        case "HR": s.HRM = (int)Math.Round(dValue * 60); break;
                        case "Cadence": s.Cadence = (int)Math.Round(dValue * 60); break;
                        case "Speed": s.Speed = dValue * 3.6; break;
                        case "Distance": s.Distance = dValue; break;
                        case "Altitude": s.Altitude = dValue; break;
                        case "Power": s.Watts = (int)Math.Round(dValue); break;
                        case "Temperature": s.Temperature = (int)Math.Round(dValue - 273.15); break;
                        case "Latitude": lat = dValue * 180.0 / Math.PI; break;
                        case "Longitude": lon = dValue * 180.0 / Math.PI; break;
                    }
                }
                if (!hasTime)
                    continue;
                s.GPS.SetPosition(lon, lat);
                s.Time = rec.StartTime.AddSeconds(lastTime);
                rec.Samples.Add(s);
            }

            rec.TotalTime = new DateTime(TimeSpan.FromSeconds(lastTime).Ticks);
            if (rec.Samples.Count > 1)
                rec.SamplingInterval = Math.Max(1, (int)Math.Round((rec.Samples[1].Time - rec.Samples[0].Time).TotalSeconds));
            if (rec.Distance == 0 && rec.Samples.Count > 0)
                rec.CalculateDistanceAndAscending();
            return rec;
        }
    }
}
