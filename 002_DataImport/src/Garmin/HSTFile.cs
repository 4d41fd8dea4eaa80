/*
 * Turns an XML history file into a list of DataImportRecord, one per Run element found under the
 * root's History and then Biking children. The first Lap of a run supplies the start time. Every
 * Lap adds its seconds, metres and calories to running totals, and each Trackpoint becomes one
 * sample. Numeric text goes through ParseDouble, which accepts either a dot or a comma as the
 * decimal separator. Any exception turns the whole result into null rather than a partial list,
 * and the caller treats null as failure.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;
using DataImport;

namespace DataImport.Garmin
{
    public class HSTFile
    {
        /// <summary>
        /// Only the path root, History, Biking, Run, Lap is read; any other element name along it
        /// is ignored. A file with no such Run returns an empty list, not null. nID is advanced
        /// once per record built and stays advanced even if a later exception makes the method
        /// return null.
        /// </summary>
        public List<DataImportRecord> Decode(string strFileName, ref int nID )
        {
            List<DataImportRecord> listData = new List<DataImportRecord>();

            try
            {

                XmlDocument doc = new XmlDocument();
                // With no resolver, the loader does not fetch external DTDs or entities the file
                // references.
                doc.XmlResolver = null;

                doc.Load(strFileName);

                XmlNode TopNode = doc.DocumentElement;

                foreach (XmlNode node in TopNode.ChildNodes)
                {
                    if (node.Name == "History")
                    {
                        foreach (XmlNode HistoryNode in node)
                        {
                            if (HistoryNode.Name == "Biking")
                            {
                                foreach (XmlNode BikingNode in HistoryNode)
                                {
                                    if (BikingNode.Name == "Run")
                                    {
                                        DataImportRecord objRec = new DataImportRecord();

                                        // Garmin.LoadHSTFile copies this Note into DeviceName.
                                        objRec.Note = GarminResources.HSTFileName;

                                        bool bStart = false;
                                        // The total starts at midnight on 1 January 1900, and each
                                        // lap's seconds are added, so the duration is the offset
                                        // from that base. For example, laps of 600 s and 930 s
                                        // give 1900-01-01 00:25:30. The TCX path uses year 1 as
                                        // its base instead.
                                        objRec.TotalTime = new DateTime(1900, 1, 1, 0, 0, 0, 0);

                                        foreach (XmlNode RunNode in BikingNode.ChildNodes)
                                        {
                                            if (RunNode.Name == "Lap")
                                            {
                                                double dFeld = 0;

                                                // Only the first Lap sets the start. If its
                                                // StartTime attribute does not parse, StartTime
                                                // keeps its default and later laps are not tried. A
                                                // missing attribute throws, which nulls the whole
                                                // decode.
                                                if (bStart == false)
                                                {
                                                    DateTime dtStart;
                                                    if (DateTime.TryParse(RunNode.Attributes["StartTime"].Value, out dtStart))
                                                        objRec.StartTime = dtStart;
                                                    bStart = true;
                                                }

                                                foreach (XmlNode node1 in RunNode)
                                                {
                                                    if (node1.Name == "TotalTimeSeconds")
                                                    {
                                                        if (!ParseDouble(node1.FirstChild.Value, out dFeld))
                                                        {
                                                            dFeld = 0;
                                                        }

                                                        // Convert.ToInt32 rounds each lap's seconds to the
                                                        // nearest whole second before summing, with halves
                                                        // going to even: 12.5 becomes 12 and 13.5 becomes
                                                        // 14.
                                                        TimeSpan dtSpan = new TimeSpan(0, 0, Convert.ToInt32(dFeld));
                                                        objRec.TotalTime = objRec.TotalTime.Add(dtSpan);
                                                    }

                                                    if (node1.Name == "DistanceMeters")
                                                    {
                                                        if (!ParseDouble(node1.FirstChild.Value, out dFeld))
                                                        {
                                                            dFeld = 0;
                                                        }
                                                        // Distance accumulates across laps. For example,
                                                        // 1609.3 and 800 give 2409.3.
                                                        objRec.Distance = objRec.Distance + dFeld;
                                                    }

                                                    if (node1.Name == "Calories")
                                                    {
                                                        if (!ParseDouble(node1.FirstChild.Value, out dFeld))
                                                        {
                                                            dFeld = 0;
                                                        }
                                                        // Calories are summed over all laps of the run. A
                                                        // value that fails to parse adds 0.
                                                        objRec.Calories += dFeld;
                                                    }

                                                    if (node1.Name == "Track")
                                                    {
                                                        foreach (XmlNode node2 in node1)
                                                        {
                                                            if (node2.Name == "Trackpoint")
                                                            {
                                                                // One sample per Trackpoint. The locals are
                                                                // re-created for each point, so a value never
                                                                // carries over from the previous point, and a field
                                                                // missing from the point keeps the sample's default.
                                                                DataImportRecordSample objSple = new DataImportRecordSample();

                                                                double dLon = 0;
                                                                double dLat = 0;
                                                                double dAlt = 0;
                                                                double dDist = 0;
                                                                DateTime dtTime = new DateTime();
                                                                int nHRM = 0;

                                                                foreach (XmlNode node3 in node2)
                                                                {
                                                                    if (node3.Name == "Position")
                                                                    {
                                                                        // If only one coordinate element is present, the
                                                                        // other stays 0. A Position with no children is set
                                                                        // to 0, 0.
                                                                        foreach (XmlNode node31 in node3)
                                                                        {
                                                                            if (node31.Name == "LongitudeDegrees")
                                                                                if (!ParseDouble(node31.FirstChild.Value, out dLon))
                                                                                {
                                                                                    dLon = 0;
                                                                                }
                                                                            if (node31.Name == "LatitudeDegrees")
                                                                                if (!ParseDouble(node31.FirstChild.Value, out dLat))
                                                                                {
                                                                                    dLat = 0;
                                                                                }
                                                                        }
                                                                        objSple.GPS.SetPosition(dLon, dLat);
                                                                    }
                                                                    if (node3.Name == "AltitudeMeters")
                                                                    {
                                                                        if (!ParseDouble(node3.FirstChild.Value, out dAlt))
                                                                        {
                                                                            dAlt = 0;
                                                                        }
                                                                        objSple.Altitude = dAlt;
                                                                    }
                                                                    if (node3.Name == "DistanceMeters")
                                                                    {
                                                                        if (!ParseDouble(node3.FirstChild.Value, out dDist))
                                                                        {
                                                                            dDist = 0;
                                                                        }
                                                                        objSple.Distance = dDist;
                                                                    }
                                                                    if (node3.Name == "HeartRateBpm")
                                                                    {
                                                                        // int.TryParse uses the current culture and rejects
                                                                        // a decimal string such as "142.0", which is then
                                                                        // stored as 0.
                                                                        if (!int.TryParse(node3.FirstChild.Value, out nHRM))
                                                                        {
                                                                            nHRM = 0;
                                                                        }
                                                                        objSple.HRM = nHRM;
                                                                    }

                                                                    if (node3.Name == "Time")
                                                                    {
                                                                        // Only the time of day is kept; the date becomes 1
                                                                        // January of year 1. For example, a parsed time of
                                                                        // 14:03:22.5 becomes 0001-01-01 14:03:22.500. A
                                                                        // value that fails to parse leaves the sample's Time
                                                                        // unchanged.
                                                                        if (DateTime.TryParse(node3.FirstChild.Value, out dtTime))
                                                                            objSple.Time = new DateTime(1, 1, 1, dtTime.Hour, dtTime.Minute, dtTime.Second, dtTime.Millisecond);
                                                                    }
                                                                }

                                                                objRec.Samples.Add(objSple);
                                                            }
                                                        }
                                                    }

                                                }//foreach (XmlNode node1 in RunNode)

                                            }//RunNode.Name == "Lap"
                                        }//foreach (XmlNode RunNode in BikingNode.ChildNodes)

                                        // The ID is taken after all laps are read, so there is one
                                        // ID per Run, in document order.
                                        objRec.RecordID = nID++;
                                        listData.Add(objRec);
                                    }//if (BikingNode.Name == "Run")

                                }//foreach (XmlNode BikingNode in HistoryNode)
                            }//if (HistoryNode.Name == "Biking")
                        }//foreach (XmlNode HistoryNode in node)
                    }//if( node.Name == "History")
                }//foreach (XmlNode node in TopNode.ChildNodes)
            }
            catch
            {
                // Any exception discards the whole file, including records already built. Examples
                // are a missing file, bad XML, a missing StartTime attribute, or an empty element
                // whose FirstChild is null.
                return null;
            }

            return listData;
        }

        /// <summary>
        /// First every comma is turned into a dot, and the text is parsed with the invariant
        /// culture and NumberStyles.Number. For example, "12,5" becomes "12.5", giving 12.5. Only
        /// if that fails are the dots turned into commas and the text parsed again with the current
        /// culture.
        /// </summary>
        protected bool ParseDouble(string value, out double dRet)
        {
            value = value.Replace(",", ".");

            if (!Double.TryParse(value, System.Globalization.NumberStyles.Number, CultureInfo.InvariantCulture, out dRet))
            {
                value = value.Replace(".", ",");
                // If this fallback also fails, dRet is 0 and false is returned. Callers then set
                // their own value to 0 as well.
                return Double.TryParse(value, out dRet);
            }
            return true;
        }
    }
}
