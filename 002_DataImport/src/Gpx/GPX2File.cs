/*
 * Turns a parsed GPX XmlDocument into a single DataImportRecord. Decode walks the first gpx
 * element and takes its creator attribute as the device name. It then appends one sample per trkpt
 * and per rtept, in document order. Each sample gets a position, altitude, speed and a time stored
 * as an offset from a reference time. After the walk it fills in distance, total time and start
 * time. ParseDouble does the number parsing and accepts either a comma or a dot as the decimal
 * separator, and any failure is rethrown as one exception carrying a resource message.
 */
using System;
using System.Xml;

namespace DataImport.Gpx
{
    /// <summary>
    /// Holds no fields, so all state lives in Decode's locals and in the ID counter the caller
    /// passes by reference.
    /// </summary>
    class GPX2File
    {
        /// <summary>
        /// Takes one ID from the caller's counter before parsing anything: a caller passing 5 gets
        /// RecordID 5 and is left with 6, even when parsing later throws.
        /// </summary>
        public DataImportRecord Decode(XmlDocument doc, ref int nFirstRecordID)
        {
            double dValue;
            // dtFirst and dtLast start as the default DateTime, whose Year is 1; throughout this
            // method Year 1 means "not set yet", for these two and for track.StartTime.
            DateTime dtFirst, dtLast;
            DataImportRecord track;
            XmlNodeList gpxList;
            XmlNode gpx;

            try
            {
                dValue = 0;
                dtFirst = new DateTime();
                dtLast = new DateTime();

                track = new DataImportRecord();
                track.RecordID = nFirstRecordID++;

                gpxList = doc.GetElementsByTagName("gpx");

                if (gpxList == null)
                {
                    // Exception: Flasches Format
                    throw new Exception();
                }

                // Only the first gpx element is read. If there is none, the record comes back with
                // no samples, no device name and no totals.
                gpx = gpxList.Item(0);

                if (gpx != null)
                {
                    // Reading the creator attribute throws when the attribute is absent, which
                    // ends in the outer catch.
                    track.DeviceName = gpx.Attributes["creator"].Value;

                    // Element names are upper-cased before comparing, so case does not matter, and
                    // only element nodes count. A name element here, under trk or under rte all
                    // write Note, so the last one in document order wins.
                    foreach (XmlNode gpxnode in gpx.ChildNodes)
                    {
                        if (gpxnode.Name.ToUpper() == "NAME" && gpxnode.NodeType == XmlNodeType.Element)
                            track.Note = gpxnode.InnerText;

                        if (gpxnode.Name.ToUpper() == "METADATA" && gpxnode.NodeType == XmlNodeType.Element)
                        {
                            foreach (XmlNode metanode in gpxnode.ChildNodes)
                            {
                                // The metadata time sets StartTime. Track point offsets below
                                // ignore it, but route points compare against it and may lower it.
                                // An unparsable value leaves StartTime unchanged.
                                if (metanode.Name.ToUpper() == "TIME" && metanode.NodeType == XmlNodeType.Element)
                                {
                                    try
                                    {
                                        DateTime dtTemp = new DateTime();

                                        if(DateTime.TryParse(metanode.InnerText,out dtTemp))
                                            track.StartTime = dtTemp;
                                    }
                                    catch
                                    {
                                        track.StartTime = DateTime.Now;
                                    }

                                }
                            }


                        }

                        // Every trkseg of every trk feeds the same record, so all tracks and
                        // segments are joined into one sample list.
                        if (gpxnode.Name.ToUpper() == "TRK" && gpxnode.NodeType == XmlNodeType.Element)
                        {

                            XmlNode trk = gpxnode;

                            if (trk != null)
                            {
                                foreach (XmlNode trknode in trk.ChildNodes)
                                {
                                    if (trknode.Name.ToUpper() == "NAME" && trknode.NodeType == XmlNodeType.Element)
                                        track.Note = trknode.InnerText;

                                    if (trknode.Name.ToUpper() == "TRKSEG" && trknode.NodeType == XmlNodeType.Element)
                                    {

                                        foreach (XmlNode segnode in trknode.ChildNodes)
                                        {

                                            if (segnode.Name.ToUpper() == "TRKPT" && segnode.NodeType == XmlNodeType.Element)
                                            {

                                                DataImportRecordSample pts = new DataImportRecordSample();

                                                double dLat = 0;
                                                double dLon = 0;

                                                // A missing lat or lon attribute throws and aborts
                                                // the whole decode; a present but unparsable value
                                                // becomes 0.
                                                if (!ParseDouble(segnode.Attributes["lat"].Value, out dLat))
                                                    dLat = 0;
                                                if (!ParseDouble(segnode.Attributes["lon"].Value, out dLon))
                                                    dLon = 0;

                                                // SetPosition takes longitude first.
                                                pts.GPS.SetPosition(dLon, dLat);

                                                foreach (XmlNode ptnode in segnode.ChildNodes)
                                                {

                                                    // An unparsable ele or speed becomes 0; a point
                                                    // without these elements keeps the sample's initial
                                                    // values.
                                                    if (ptnode.Name.ToUpper() == "ELE" && ptnode.NodeType == XmlNodeType.Element)
                                                    {
                                                        if (ParseDouble(ptnode.InnerText, out dValue))
                                                            pts.Altitude = dValue;
                                                        else
                                                            pts.Altitude = 0;
                                                    }
                                                    if (ptnode.Name.ToUpper() == "TIME" && ptnode.NodeType == XmlNodeType.Element)
                                                    {

                                                        DateTime dt = new DateTime();

                                                        // DateTime.TryParse uses the current culture; an
                                                        // unparsable time leaves pts.Time untouched.
                                                        if (DateTime.TryParse(ptnode.InnerText, out dt))
                                                        {
                                                            // The first parsed track point time becomes the
                                                            // reference for all later track points.
                                                            if (dtFirst.Year == 1)
                                                                dtFirst = dt;

                                                            try
                                                            {
                                                                // Times are kept as a DateTime whose ticks equal the
                                                                // offset from the reference. With the reference at
                                                                // 10:00:00 and a point at 10:05:30, pts.Time becomes
                                                                // 0001-01-01 00:05:30. A point earlier than the
                                                                // reference gets offset zero.
                                                                if (dt.CompareTo(dtFirst) < 0)
                                                                {
                                                                    pts.Time = dtFirst.Subtract(new TimeSpan(dtFirst.Ticks));
                                                                }
                                                                else
                                                                {
                                                                    pts.Time = dt.Subtract(new TimeSpan(dtFirst.Ticks));
                                                                }

                                                                // dtLast keeps the latest offset, so a failed
                                                                // subtraction can place the point one second after
                                                                // it.
                                                                dtLast = pts.Time;
                                                            }
                                                            catch (Exception)
                                                            {
                                                                pts.Time = dtLast.AddSeconds(1);
                                                            }

                                                        }
                                                    }
                                                    if (ptnode.Name.ToUpper() == "SPEED" && ptnode.NodeType == XmlNodeType.Element)
                                                    {
                                                        if (ParseDouble(ptnode.InnerText, out dValue))
                                                            pts.Speed = dValue;
                                                        else
                                                            pts.Speed = 0;

                                                    }

                                                }
                                                // Each trkpt is added after its children are read,
                                                // whether or not it had a time.
                                                track.Samples.Add(pts);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Route

                        if (gpxnode.Name.ToUpper() == "RTE" && gpxnode.NodeType == XmlNodeType.Element)
                        {

                            // Route points join the same sample list as track points, in document
                            // order.
                            XmlNode rte = gpxnode;

                            if (rte != null)
                            {
                                foreach (XmlNode rtenode in rte.ChildNodes)
                                {
                                    if (rtenode.Name.ToUpper() == "NAME" && rtenode.NodeType == XmlNodeType.Element)
                                        track.Note = rtenode.InnerText;

                                    if (rtenode.Name.ToUpper() == "RTEPT" && rtenode.NodeType == XmlNodeType.Element)
                                    {

                                        DataImportRecordSample pts = new DataImportRecordSample();

                                        double dLat = 0;
                                        double dLon = 0;

                                        if (!ParseDouble(rtenode.Attributes["lat"].Value, out dLat))
                                            dLat = 0;
                                        if (!ParseDouble(rtenode.Attributes["lon"].Value, out dLon))
                                            dLon = 0;

                                        pts.GPS.SetPosition(dLon, dLat);

                                        foreach (XmlNode ptnode in rtenode.ChildNodes)
                                        {
                                            if (ptnode.Name.ToUpper() == "ELE" && ptnode.NodeType == XmlNodeType.Element)
                                            {
                                                if (ParseDouble(ptnode.InnerText, out dValue))
                                                    pts.Altitude = dValue;
                                                else
                                                    pts.Altitude = 0;
                                            }
                                            if (ptnode.Name.ToUpper() == "TIME" && ptnode.NodeType == XmlNodeType.Element)
                                            {

                                                DateTime dt = new DateTime();

                                                if (DateTime.TryParse(ptnode.InnerText, out dt))
                                                {

                                                    // For routes, StartTime follows the earliest rtept
                                                    // time seen so far, and dtFirst moves with it.
                                                    if (track.StartTime.Year == 1)
                                                    {
                                                        track.StartTime = dt;
                                                        dtFirst = dt;
                                                    }

                                                    if (track.StartTime.Ticks > dt.Ticks)
                                                    {
                                                        track.StartTime = dt;
                                                        dtFirst = dt;

                                                    }

                                                    try
                                                    {
                                                        // Offsets are taken from the current earliest time.
                                                        // With points at 09:00 and then 08:30, the first
                                                        // gets 00:00. The second then becomes the new base
                                                        // and also gets 00:00, while earlier samples keep
                                                        // the offsets they already had.
                                                        if (dt.CompareTo(dtFirst) < 0)
                                                        {
                                                            pts.Time = track.StartTime.Subtract(new TimeSpan(track.StartTime.Ticks));
                                                        }
                                                        else
                                                            pts.Time = dt.Subtract(new TimeSpan(track.StartTime.Ticks));

                                                        dtLast = pts.Time;


                                                    }
                                                    catch (Exception)
                                                    {
                                                        pts.Time = dtLast.AddSeconds(1);
                                                    }

                                                }
                                            }
                                            if (ptnode.Name.ToUpper() == "SPEED" && ptnode.NodeType == XmlNodeType.Element)
                                            {
                                                if (ParseDouble(ptnode.InnerText, out dValue))
                                                    pts.Speed = dValue;
                                                else
                                                    pts.Speed = 0;

                                            }

                                        }
                                        track.Samples.Add(pts);
                                    }
                                }

                            }

                        }

                    }
                }
                // Totals are computed only when at least one sample exists.
                if (track != null && track.Samples.Count > 0)
                {
                    // CalculateDistanceAndAscending is called only when Distance is still 0 at
                    // this point.
                    if (track.Distance == 0)
                        track.CalculateDistanceAndAscending();

                    // TotalTime berechnen

                    DataImportRecordSample last, first;

                    last = track.Samples[track.Samples.Count - 1];
                    first = track.Samples[0];

                    // TotalTime is the last sample's offset minus the first's, in the same
                    // ticks-as-DateTime form: offsets 00:00:10 and 00:45:10 give 0001-01-01
                    // 00:45:00.
                    track.TotalTime = last.Time.Subtract(new TimeSpan(first.Time.Ticks));

                    // Without a metadata or route time, the first track point time becomes the
                    // start time.
                    if (track.StartTime.Year == 1)
                        track.StartTime = dtFirst;

                    // With no usable time anywhere, the start time becomes now and TotalTime
                    // counts one second per sample, so 120 samples give 00:02:00.
                    if (track.StartTime.Year == 1)
                    {
                        track.StartTime = DateTime.Now;
                        track.TotalTime = (new DateTime(new TimeSpan(0, 0, track.Samples.Count).Ticks));
                    }


                }

                return track;
            }
            catch
            {
                // Every exception, such as a missing attribute, is replaced by one carrying
                // GpxResources.ErrorDuringParsing, so callers see only that message and not the
                // cause.
                throw new Exception(GpxResources.ErrorDuringParsing);
            }
        }

        /// <summary>
        /// Commas become dots and the text is parsed with the invariant culture, so both "47,25"
        /// and "47.25" give 47.25. If that fails, all dots become commas and the current culture
        /// tries. The method returns false when both fail, leaving dRet at 0.
        /// </summary>
        protected bool ParseDouble(string value, out double dRet)
        {
            value = value.Replace(",", ".");

            if (!double.TryParse(value, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out dRet))
            {
                value = value.Replace(".", ",");

                return double.TryParse(value, out dRet);

            }

            return true;
        }
    }
}
