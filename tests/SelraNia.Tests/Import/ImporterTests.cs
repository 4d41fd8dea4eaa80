/*
 * Writes small sample files of each format into a temporary folder and runs the matching importer
 * on them through Preview. Preview clears earlier files, sets the single path and calls
 * PreviewRecords(false). A return of 0 means the file was read, and the test then checks the
 * single DataImportRecord: start time, totals and chosen samples in the program's units. Most
 * tests also feed a broken file and check the negative code the importer returns, or, for KML, the
 * XmlException it throws. FitFile builds the FIT bytes in code, and the Polar download test uses
 * no file at all.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Xml;
using DataImport;
using Xunit;

namespace SelraNia.Tests.Import
{
    /// <summary>
    /// Each importer as the route-import page drives it: ClearFiles, FilePath, PreviewRecords,
    /// then Records.
    /// </summary>
    public class ImporterTests
    {
        /// <summary>
        /// Returns PreviewRecords' code unchanged. ClearFiles comes first so that one importer
        /// instance can be given a second file, as the GPX reload test does.
        /// </summary>
        private static int Preview(ImportDataObject import, string file)
        {
            import.ClearFiles();
            import.FilePath = new string[] { file };
            return import.PreviewRecords(false);
        }

        /// <summary>
        /// Three track points 0.001° of latitude apart (about 111.2 m each) and 10 s apart, with
        /// elevations 200, 205 and 203.
        /// </summary>
        private const string Gpx =
            "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<gpx version=\"1.1\" creator=\"test\"><trk><name>Ride</name><trkseg>" +
            "<trkpt lat=\"50.000\" lon=\"14.000\"><ele>200</ele><time>2024-05-01T10:00:00Z</time></trkpt>" +
            "<trkpt lat=\"50.001\" lon=\"14.000\"><ele>205</ele><time>2024-05-01T10:00:10Z</time></trkpt>" +
            "<trkpt lat=\"50.002\" lon=\"14.000\"><ele>203</ele><time>2024-05-01T10:00:20Z</time></trkpt>" +
            "</trkseg></trk></gpx>";

        [Fact]
        public void GpxTrackGivesPointsTimesDistanceAndClimb()
        {
            using (TempDir dir = new TempDir())
            {
                DataImport.Gpx.GPXFile gpx = new DataImport.Gpx.GPXFile();
                Assert.Equal(0, Preview(gpx, dir.Write("ride.gpx", Gpx)));

                DataImportRecord rec = Assert.Single(gpx.Records);
                Assert.Equal(3, rec.Samples.Count);
                Assert.Equal(50.001, rec.Samples[1].GPS.Latitude, 6);
                Assert.Equal(14.0, rec.Samples[1].GPS.Longitude, 6);
                // 222.4 m is two steps of 0.001° of latitude, about 111.2 m each.
                Assert.Equal(222.4, rec.Distance, 0);
                // Only rises count: 200→205 adds 5, and 205→203 adds nothing.
                Assert.Equal(5.0, rec.Ascending, 6);
                // TotalTime holds the duration as a time of day: the last point's time minus the
                // first, 20 s.
                Assert.Equal(20, rec.TotalTime.TimeOfDay.TotalSeconds, 3);
                Assert.Equal(DateTime.Parse("2024-05-01T10:00:00Z"), rec.StartTime);
                Assert.Equal("Ride", rec.Note);
            }
        }

        // When the first point has no time, the first timed point is the base, in a track and in a
        // route.
        [Fact]
        public void GpxFirstPointWithoutTimeTakesStartFromTheNextPoint()
        {
            using (TempDir dir = new TempDir())
            {
                // Drops only the first point's time, so the second point becomes the base and the
                // ride lasts 10 s.
                string trk = Gpx.Replace("<time>2024-05-01T10:00:00Z</time>", "");
                // Turns the track into a route: trk and trkseg become rte, and every trkpt becomes
                // rtept.
                string rte = trk.Replace("<trk><name>Ride</name><trkseg>", "<rte><name>Ride</name>")
                    .Replace("</trkseg></trk>", "</rte>").Replace("trkpt", "rtept");
                foreach (string file in new string[] { dir.Write("track.gpx", trk), dir.Write("route.gpx", rte) })
                {
                    DataImport.Gpx.GPXFile gpx = new DataImport.Gpx.GPXFile();
                    Assert.Equal(0, Preview(gpx, file));

                    DataImportRecord rec = Assert.Single(gpx.Records);
                    Assert.Equal(3, rec.Samples.Count);
                    Assert.Equal(DateTime.Parse("2024-05-01T10:00:10Z"), rec.StartTime);
                    Assert.Equal(10, rec.TotalTime.TimeOfDay.TotalSeconds, 3);
                }
            }
        }

        // A declaration the XML reader refuses is replaced on reload; the file has bare line feeds,
        // and a non-ASCII name shows that the UTF-8 reload, not the ASCII one, read it. A file that
        // no reload reads is a failed preview.
        [Fact]
        public void GpxWithBadDeclarationIsReloaded()
        {
            using (TempDir dir = new TempDir())
            {
                // Putting encoding before version makes the declaration one the XML reader
                // refuses; the í in the name comes through only if the reload reads the file as
                // UTF-8.
                string content = Gpx.Replace("version=\"1.0\" encoding=\"UTF-8\"", "encoding=\"UTF-8\" version=\"1.0\"").Replace("Ride", "J\u00EDzda");
                DataImport.Gpx.GPXFile gpx = new DataImport.Gpx.GPXFile();
                Assert.Equal(0, Preview(gpx, dir.Write("ride.gpx", content)));

                DataImportRecord rec = Assert.Single(gpx.Records);
                Assert.Equal(3, rec.Samples.Count);
                Assert.Equal("J\u00EDzda", rec.Note);

                // Cutting off the last 20 characters leaves elements unclosed, which no reload can
                // read, so the preview gives -1.
                Assert.Equal(-1, Preview(gpx, dir.Write("cut.gpx", Gpx.Substring(0, Gpx.Length - 20))));
            }
        }

        [Fact]
        public void GpxPointWithoutPositionGivesNoRecord()
        {
            using (TempDir dir = new TempDir())
            {
                DataImport.Gpx.GPXFile gpx = new DataImport.Gpx.GPXFile();
                // The return code is not checked here; only the absence of a record is.
                Preview(gpx, dir.Write("bad.gpx", Gpx.Replace("lat=\"50.001\" ", "")));
                Assert.Empty(gpx.Records);
            }
        }

        // KML writes a decimal point whatever the culture the program runs in.
        [Fact]
        public void KmlLineGivesPositionsUnderAnyCulture()
        {
            using (TempDir dir = new TempDir())
            {
                // KML coordinates are longitude,latitude,altitude triples, separated here by a
                // space and by a line feed.
                string file = dir.Write("route.kml",
                    "<kml xmlns=\"http://www.opengis.net/kml/2.2\"><Document><Placemark><LineString><coordinates>" +
                    "14.0,50.0,200 14.0,50.001,205\n14.001,50.001,210</coordinates></LineString></Placemark></Document></kml>");
                CultureInfo old = Thread.CurrentThread.CurrentCulture;
                // de-DE uses a comma as its decimal separator, so reading "50.001" with the
                // current culture would give a wrong number.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                try
                {
                    DataImport.KML.KMLFile kml = new DataImport.KML.KMLFile();
                    Assert.Equal(0, Preview(kml, file));

                    DataImportRecord rec = Assert.Single(kml.Records);
                    Assert.Equal(3, rec.Samples.Count);
                    Assert.Equal(50.001, rec.Samples[1].GPS.Latitude, 6);
                    Assert.Equal(14.001, rec.Samples[2].GPS.Longitude, 6);
                    Assert.True(rec.HasGPS);
                }
                finally
                {
                    // Restored in finally so the culture change never leaks into other tests on
                    // this thread.
                    Thread.CurrentThread.CurrentCulture = old;
                }
                // Unlike the other importers, a broken KML file ends in a thrown XmlException
                // rather than a negative code.
                Assert.Throws<XmlException>(() => Preview(new DataImport.KML.KMLFile(), dir.Write("bad.kml", "<kml><Document>")));
            }
        }

        /// <summary>
        /// One biking activity with one lap (220 m, 15 calories) and two trackpoints carrying
        /// position, altitude, distance, heart rate and cadence.
        /// </summary>
        private const string Tcx =
            "<?xml version=\"1.0\"?><TrainingCenterDatabase xmlns=\"http://www.garmin.com/xmlschemas/TrainingCenterDatabase/v2\"><Activities>" +
            "<Activity Sport=\"Biking\"><Id>2024-05-01T10:00:00Z</Id><Lap StartTime=\"2024-05-01T10:00:00Z\">" +
            "<TotalTimeSeconds>20</TotalTimeSeconds><DistanceMeters>220</DistanceMeters><Calories>15</Calories><Track>" +
            "<Trackpoint><Time>2024-05-01T10:00:00Z</Time><Position><LatitudeDegrees>50.0</LatitudeDegrees><LongitudeDegrees>14.0</LongitudeDegrees></Position>" +
            "<AltitudeMeters>200</AltitudeMeters><DistanceMeters>0</DistanceMeters><HeartRateBpm><Value>120</Value></HeartRateBpm><Cadence>80</Cadence></Trackpoint>" +
            "<Trackpoint><Time>2024-05-01T10:00:10Z</Time><Position><LatitudeDegrees>50.001</LatitudeDegrees><LongitudeDegrees>14.0</LongitudeDegrees></Position>" +
            "<AltitudeMeters>204</AltitudeMeters><DistanceMeters>110</DistanceMeters><HeartRateBpm><Value>130</Value></HeartRateBpm><Cadence>85</Cadence></Trackpoint>" +
            "</Track></Lap></Activity></Activities></TrainingCenterDatabase>";

        [Fact]
        public void TcxActivityGivesLapsSamplesAndSport()
        {
            using (TempDir dir = new TempDir())
            {
                DataImport.Garmin.Garmin garmin = new DataImport.Garmin.Garmin();
                Assert.Equal(0, Preview(garmin, dir.Write("ride.tcx", Tcx)));

                DataImportRecord rec = Assert.Single(garmin.Records);
                // The PWX test below expects the same SportID for its Bike sport type.
                Assert.Equal(19, rec.SportID);
                // Distance and calories come from the lap totals, not from the trackpoints, whose
                // distance ends at 110 m.
                Assert.Equal(220, rec.Distance, 6);
                Assert.Equal(15, rec.Calories, 6);
                Assert.Single(rec.Splits);
                Assert.Equal(2, rec.Samples.Count);
                Assert.Equal(50.001, rec.Samples[1].GPS.Latitude, 6);
                Assert.Equal(130, rec.Samples[1].HRM);
                Assert.Equal(85, rec.Samples[1].Cadence);
                Assert.Equal(110, rec.Samples[1].Distance, 6);
                Assert.Equal(global::Data.DeviceBrands.garmin, rec.DeviceTypeId);

                // The first 200 characters end in the middle of an element, which gives -1; the
                // same content under a .txt name gives -99, so the file name decides before any
                // reading.
                Assert.Equal(-1, Preview(new DataImport.Garmin.Garmin(), dir.Write("bad.tcx", Tcx.Substring(0, 200))));
                Assert.Equal(-99, Preview(new DataImport.Garmin.Garmin(), dir.Write("ride.txt", Tcx)));
            }
        }

        // A course without a track is still read (its start then comes from the course itself).
        [Fact]
        public void TcxCourseWithoutTrackIsRead()
        {
            using (TempDir dir = new TempDir())
            {
                // A course with a lap but no Track and no namespace.
                string file = dir.Write("course.tcx",
                    "<TrainingCenterDatabase><Courses><Course><Name>Loop</Name><Lap><TotalTimeSeconds>60</TotalTimeSeconds>" +
                    "<DistanceMeters>500</DistanceMeters></Lap></Course></Courses></TrainingCenterDatabase>");
                DataImport.Garmin.Garmin garmin = new DataImport.Garmin.Garmin();
                Assert.Equal(0, Preview(garmin, file));
                DataImportRecord rec = Assert.Single(garmin.Records);
                // The split's distance is the lap's DistanceMeters.
                Assert.Equal(500, rec.Splits[0].nSplitDistance, 6);
                Assert.Empty(rec.Samples);
            }
        }

        // Speed and watts sit in TPX directly under Extensions, as in activities; a point with only
        // those is kept, and so is one with only a time and a position.
        [Fact]
        public void TcxCoursePointGivesExtensionSpeedAndWatts()
        {
            using (TempDir dir = new TempDir())
            {
                string file = dir.Write("course.tcx",
                    "<TrainingCenterDatabase><Courses><Course><Name>Loop</Name><Track><Trackpoint><Time>2024-05-01T10:00:00Z</Time>" +
                    "<Position><LatitudeDegrees>50.0</LatitudeDegrees><LongitudeDegrees>14.0</LongitudeDegrees></Position>" +
                    "<Extensions><TPX><Speed>5</Speed><Watts>200</Watts></TPX></Extensions></Trackpoint>" +
                    "<Trackpoint><Time>2024-05-01T10:00:10Z</Time><Position><LatitudeDegrees>50.001</LatitudeDegrees>" +
                    "<LongitudeDegrees>14.0</LongitudeDegrees></Position></Trackpoint></Track></Course></Courses></TrainingCenterDatabase>");
                DataImport.Garmin.Garmin garmin = new DataImport.Garmin.Garmin();
                Assert.Equal(0, Preview(garmin, file));
                List<DataImportRecordSample> samples = Assert.Single(garmin.Records).Samples;
                Assert.Equal(2, samples.Count);
                // 5 m/s × 3.6 = 18 km/h.
                Assert.Equal(18.0, samples[0].Speed, 6);
                Assert.Equal(200, samples[0].Watts);
                Assert.Equal(50.001, samples[1].GPS.Latitude, 6);
            }
        }

        /// <summary>
        /// History format: the lap StartTime and point times carry no zone, heart rate is a bare
        /// number, and Time follows Position.
        /// </summary>
        private const string Hst =
            "<TrainingCenterDatabase><History><Biking><Run><Lap StartTime=\"2024-05-01T10:00:00\">" +
            "<TotalTimeSeconds>20</TotalTimeSeconds><DistanceMeters>220</DistanceMeters><Calories>15</Calories><Track>" +
            "<Trackpoint><Position><LatitudeDegrees>50.0</LatitudeDegrees><LongitudeDegrees>14.0</LongitudeDegrees></Position>" +
            "<AltitudeMeters>200</AltitudeMeters><DistanceMeters>0</DistanceMeters><HeartRateBpm>120</HeartRateBpm><Time>2024-05-01T10:00:00</Time></Trackpoint>" +
            "<Trackpoint><Position><LatitudeDegrees>50.001</LatitudeDegrees><LongitudeDegrees>14.0</LongitudeDegrees></Position>" +
            "<AltitudeMeters>204</AltitudeMeters><DistanceMeters>110</DistanceMeters><HeartRateBpm>130</HeartRateBpm><Time>2024-05-01T10:00:10</Time></Trackpoint>" +
            "</Track></Lap></Run></Biking></History></TrainingCenterDatabase>";

        [Fact]
        public void HstRunGivesSamplesAndTotals()
        {
            using (TempDir dir = new TempDir())
            {
                DataImport.Garmin.Garmin garmin = new DataImport.Garmin.Garmin();
                Assert.Equal(0, Preview(garmin, dir.Write("history.hst", Hst)));

                DataImportRecord rec = Assert.Single(garmin.Records);
                // The times have no zone, so StartTime is the written clock time with no
                // conversion.
                Assert.Equal(new DateTime(2024, 5, 1, 10, 0, 0), rec.StartTime);
                Assert.Equal(220, rec.Distance, 6);
                // The lap's 20 s as a DateTime 20 s past midnight on this base day.
                Assert.Equal(new DateTime(1900, 1, 1, 0, 0, 20), rec.TotalTime);
                Assert.Equal(2, rec.Samples.Count);
                Assert.Equal(130, rec.Samples[1].HRM);
                Assert.Equal(50.001, rec.Samples[1].GPS.Latitude, 6);

                // Without the lap's StartTime the preview fails with -3.
                Assert.Equal(-3, Preview(new DataImport.Garmin.Garmin(), dir.Write("bad.hst", Hst.Replace(" StartTime=\"2024-05-01T10:00:00\"", ""))));
            }
        }

        /// <summary>
        /// With this SMode each HRData row is read as heart rate, speed in tenths, cadence and
        /// altitude, one row every 5 s.
        /// </summary>
        private const string Hrm =
            "[Params]\r\nVersion=106\r\nMonitor=12\r\nSMode=11100000\r\nDate=20240501\r\nStartTime=10:00:00.0\r\n" +
            "Length=00:00:10.0\r\nInterval=5\r\n\r\n[IntTimes]\r\n\r\n[IntNotes]\r\n\r\n[HRData]\r\n" +
            "120\t253\t80\t300\r\n125\t260\t82\t302\r\n130\t270\t84\t305\r\n";

        [Fact]
        public void HrmFileGivesHeartRateSpeedCadenceAltitude()
        {
            using (TempDir dir = new TempDir())
            {
                DataImport.Polar.Polar polar = new DataImport.Polar.Polar();
                Assert.Equal(0, Preview(polar, dir.Write("ride.hrm", Hrm)));

                DataImportRecord rec = Assert.Single(polar.Records);
                Assert.Equal(new DateTime(2024, 5, 1, 10, 0, 0), rec.StartTime);
                // Taken from Interval=5 in the Params block.
                Assert.Equal(5, rec.SamplingInterval);
                Assert.Equal("Polar S710", rec.DeviceName);
                Assert.Equal(3, rec.Samples.Count);
                Assert.Equal(125, rec.Samples[1].HRM);
                // The speed column holds tenths: 260 gives 26.0.
                Assert.Equal(26.0, rec.Samples[1].Speed, 3);
                Assert.Equal(82, rec.Samples[1].Cadence);
                Assert.Equal(302, rec.Samples[1].Altitude, 6);

                // Renaming the SMode key leaves the columns undefined, and the preview fails with
                // -1.
                Assert.Equal(-1, Preview(new DataImport.Polar.Polar(), dir.Write("bad.hrm", Hrm.Replace("SMode=", "Mode="))));
            }
        }

        // With power balance and pedalling index both set, they share one column: the low byte is
        // the balance and the high byte the index.
        [Fact]
        public void HrmBalanceAndPedallingIndexShareOneColumn()
        {
            using (TempDir dir = new TempDir())
            {
                // The new SMode adds two columns to each row: power (250, 260, 270) and the shared
                // balance and index value 7730.
                string hrm = Hrm.Replace("SMode=11100000", "SMode=11111100")
                    .Replace("80\t300\r\n", "80\t300\t250\t7730\r\n").Replace("82\t302\r\n", "82\t302\t260\t7730\r\n")
                    .Replace("84\t305\r\n", "84\t305\t270\t7730\r\n");
                DataImport.Polar.Polar polar = new DataImport.Polar.Polar();
                Assert.Equal(0, Preview(polar, dir.Write("ride.hrm", hrm)));

                DataImportRecordSample sample = Assert.Single(polar.Records).Samples[0];
                Assert.Equal(250, sample.Watts);
                // 7730 is 0x1E32: the low byte 0x32 gives the balance 50, and the high byte 0x1E
                // gives the index 30.
                Assert.Equal(50, sample.PowerBalance);
                Assert.Equal(30, sample.PedallingIndex);
            }
        }

        // The watch download through HRMCOM.dll: the link opens, but no watch answers, so the
        // link is closed again and nothing is imported.
        [Fact]
        public void PolarDownloadWithoutWatchImportsNothing()
        {
            // No file is set; with the USB interface chosen, PreviewRecords tries the watch over
            // the link and still returns 0 when nothing answers.
            DataImport.Polar.Polar polar = new DataImport.Polar.Polar();
            polar.comm_interface = enumCommInterface.USB;

            Assert.Equal(0, polar.PreviewRecords(false));
            Assert.Empty(polar.Records);
            // The link must be closed again after the failed download.
            Assert.False(DataImport.Polar.PolarControl.Instance.IsConnected);
        }

        /// <summary>
        /// Builds a FIT file in memory: a 14-byte header with its own CRC over its first 12 bytes,
        /// one definition message, two record messages 10 s apart, and a trailing CRC over
        /// everything before it.
        /// </summary>
        private static byte[] FitFile(bool breakChecksum)
        {
            // FIT timestamps are seconds counted from this UTC base.
            DateTime epoch = new DateTime(1989, 12, 31, 0, 0, 0, DateTimeKind.Utc);
            uint start = (uint)(new DateTime(2024, 5, 1, 8, 0, 0, DateTimeKind.Utc) - epoch).TotalSeconds;
            List<byte> data = new List<byte>();
            // Definition of local message 0 as record (20): timestamp, lat, long, heart rate, distance.
            data.AddRange(new byte[] { 0x40, 0, 0, 20, 0, 5, 253, 4, 0x86, 0, 4, 0x85, 1, 4, 0x85, 3, 1, 0x02, 5, 4, 0x86 });
            for (int i = 0; i < 2; i++)
            {
                data.Add(0x00);
                data.AddRange(BitConverter.GetBytes(start + (uint)(10 * i)));
                // Degrees become semicircles, degrees × 2^31 / 180, for 50.000° and then 50.001°.
                data.AddRange(BitConverter.GetBytes((int)((50.0 + 0.001 * i) * 2147483648.0 / 180.0)));
                data.AddRange(BitConverter.GetBytes((int)(14.0 * 2147483648.0 / 180.0)));
                data.Add((byte)(120 + 10 * i));
                // Distance in hundredths of a metre: 11000 becomes the 110 m that the test expects
                // for the second record.
                data.AddRange(BitConverter.GetBytes((uint)(11000 * i)));
            }
            List<byte> file = new List<byte> { 14, 0x10, 0x2D, 0x08 };
            // The header's data size field counts only the message bytes.
            file.AddRange(BitConverter.GetBytes((uint)data.Count));
            file.AddRange(new byte[] { (byte)'.', (byte)'F', (byte)'I', (byte)'T' });
            // The header CRC covers the first 12 bytes and is appended as bytes 12 and 13, so the
            // data starts at index 14.
            file.AddRange(BitConverter.GetBytes(Dynastream.Fit.CRC.Calc16(file.ToArray(), 12)));
            file.AddRange(data);
            // The file CRC is computed over the header and all the data.
            file.AddRange(BitConverter.GetBytes(Dynastream.Fit.CRC.Calc16(file.ToArray(), file.Count)));
            if (breakChecksum)
                file[20] ^= 0x01;
            return file.ToArray();
        }

        [Fact]
        public void FitRecordsGiveSamples()
        {
            using (TempDir dir = new TempDir())
            {
                DataImport.Fit.OtherFITFile fit = new DataImport.Fit.OtherFITFile();
                Assert.Equal(0, Preview(fit, dir.Write("ride.fit", FitFile(false))));

                DataImportRecord rec = Assert.Single(fit.Records);
                // The timestamps are UTC and come back as local time.
                Assert.Equal(new DateTime(2024, 5, 1, 8, 0, 0, DateTimeKind.Utc).ToLocalTime(), rec.StartTime);
                Assert.Equal(2, rec.Samples.Count);
                Assert.Equal(130, rec.Samples[1].HRM);
                Assert.Equal(110, rec.Samples[1].Distance, 6);
                Assert.Equal(50.001, rec.Samples[1].GPS.Latitude, 5);
                Assert.Equal(14.0, rec.Samples[1].GPS.Longitude, 5);
                // The last record is 10 s after the first.
                Assert.Equal(10, rec.TotalTime.TimeOfDay.TotalSeconds, 3);

                // The broken checksum gives -2.
                Assert.Equal(-2, Preview(new DataImport.Fit.OtherFITFile(), dir.Write("bad.fit", FitFile(true))));
            }
        }

        [Fact]
        public void PwxWorkoutGivesSamples()
        {
            using (TempDir dir = new TempDir())
            {
                // Two samples at time offsets 0 and 5, with speed in m/s and summary data for 110
                // m over 10 s.
                string pwx = "<pwx xmlns=\"http://www.peaksware.com/PWX/1/0\" version=\"1.0\"><workout><sportType>Bike</sportType>" +
                    "<time>2024-05-01T10:00:00</time><summarydata><beginning>0</beginning><duration>10</duration><dist>110</dist></summarydata>" +
                    "<sample><timeoffset>0</timeoffset><hr>120</hr><spd>10</spd><pwr>200</pwr><cad>80</cad><dist>0</dist></sample>" +
                    "<sample><timeoffset>5</timeoffset><hr>130</hr><spd>11</spd><pwr>210</pwr><cad>85</cad><dist>55</dist></sample>" +
                    "</workout></pwx>";
                DataImport.TrainingPeaks.TrainingPeaks tp = new DataImport.TrainingPeaks.TrainingPeaks();
                Assert.Equal(0, Preview(tp, dir.Write("ride.pwx", pwx)));

                DataImportRecord rec = Assert.Single(tp.Records);
                Assert.Equal(new DateTime(2024, 5, 1, 10, 0, 0), rec.StartTime);
                Assert.Equal(19, rec.SportID);
                Assert.Equal(110, rec.Distance, 6);
                // The step between the time offsets 0 and 5.
                Assert.Equal(5, rec.SamplingInterval);
                Assert.Equal(130, rec.Samples[1].HRM);
                // 11 m/s × 3.6 = 39.6 km/h.
                Assert.Equal(39.6, rec.Samples[1].Speed, 6);
                Assert.Equal(210, rec.Samples[1].Watts);

                // A document with a different root element gives -2.
                Assert.Equal(-2, Preview(new DataImport.TrainingPeaks.TrainingPeaks(), dir.Write("bad.pwx", "<gpx/>")));
            }
        }

        [Fact]
        public void SonyGpsLogGivesFixesWithHeight()
        {
            using (TempDir dir = new TempDir())
            {
                // NMEA lines: GGA gives the heights, RMC the positions and the speed in knots, and
                // the middle RMC has status V.
                string log = "@Sonygps/ver1.0/wgs-84\n" +
                    "$GPGGA,100000.000,5000.0000,N,01400.0000,E,1,08,1.0,200.0,M,45.0,M,,*00\n" +
                    "$GPRMC,100000.000,A,5000.0000,N,01400.0000,E,10.0,0.0,010524,,,A*00\n" +
                    "$GPRMC,100001.000,V,5000.0300,N,01400.0000,E,10.0,0.0,010524,,,A*00\n" +
                    "$GPRMC,100002.000,A,5000.0600,N,01400.0000,E,12.0,0.0,010524,,,A*00\n" +
                    "$GPGGA,100002.000,5000.0600,N,01400.0000,E,1,08,1.0,204.0,M,45.0,M,,*00\n";
                DataImport.SonyLOG.SonyLogFile sony = new DataImport.SonyLOG.SonyLogFile();
                Assert.Equal(0, Preview(sony, dir.Write("gps.log", log)));

                DataImportRecord rec = Assert.Single(sony.Records);
                Assert.Equal(new DateTime(2024, 5, 1, 10, 0, 0, DateTimeKind.Utc).ToLocalTime(), rec.StartTime);
                // The fix with status V is dropped, which leaves the first and the last fix.
                Assert.Equal(2, rec.Samples.Count);
                // Positions are degrees and minutes: 5000.0600 is 50° + 0.06′/60 = 50.001°.
                Assert.Equal(50.001, rec.Samples[1].GPS.Latitude, 6);
                Assert.Equal(200, rec.Samples[0].Altitude, 6);
                // Each fix takes the height of the GGA line with the same time.
                Assert.Equal(204, rec.Samples[1].Altitude, 6);
                // 12 knots × 1.852 = 22.224 km/h.
                Assert.Equal(22.224, rec.Samples[1].Speed, 3);
                // One step of 0.001° of latitude, about 111.2 m.
                Assert.Equal(111.2, rec.Distance, 0);

                // A header with no fixes gives -2.
                Assert.Equal(-2, Preview(new DataImport.SonyLOG.SonyLogFile(), dir.Write("bad.log", "@Sonygps/ver1.0/wgs-84\n")));
            }
        }

        /// <summary>
        /// Heart rate is in beats per second, speed in m/s and energy in joules; one sample holds
        /// only a lap event, and the last holds a pause without a time.
        /// </summary>
        private const string SuuntoXml =
            "<sml><DeviceLog><Header><DateTime>2024-05-01T10:00:00</DateTime><Energy>418400</Energy></Header><Samples>" +
            "<Sample><Time>0</Time><HR>2</HR><Distance>0</Distance><Altitude>200</Altitude><Speed>10</Speed></Sample>" +
            "<Sample><Time>1</Time><Events><Lap/></Events></Sample>" +
            "<Sample><Time>2</Time><HR>2.5</HR><Distance>20</Distance><Altitude>201</Altitude><Speed>10</Speed></Sample>" +
            "<Sample><Events><Pause/></Events></Sample>" +
            "</Samples></DeviceLog></sml>";

        [Fact]
        public void SuuntoXmlGivesSamplesInProgramUnits()
        {
            using (TempDir dir = new TempDir())
            {
                DataImport.XML.XMLParser xml = new DataImport.XML.XMLParser();
                Assert.Equal(0, Preview(xml, dir.Write("move.xml", SuuntoXml)));

                DataImportRecord rec = Assert.Single(xml.Records);
                Assert.Equal(new DateTime(2024, 5, 1, 10, 0, 0), rec.StartTime);
                // 418400 J / 4184 = 100 kcal.
                Assert.Equal(100, rec.Calories, 6);
                // The two samples with data and the lap sample at time 1; the pause sample, which
                // has no time, is not counted.
                Assert.Equal(3, rec.Samples.Count);
                // 2.5 beats per second × 60 = 150.
                Assert.Equal(150, rec.Samples[2].HRM);
                // 10 m/s × 3.6 = 36 km/h.
                Assert.Equal(36, rec.Samples[2].Speed, 6);
                Assert.Equal(20, rec.Distance, 6);
                Assert.Equal(global::Data.DeviceBrands.suuntoxml, rec.DeviceTypeId);

                // Another root element gives -2, and the Suunto importer gives -2 for a file that
                // is not XML at all.
                Assert.Equal(-2, Preview(new DataImport.XML.XMLParser(), dir.Write("bad.xml", "<other/>")));
                Assert.Equal(-2, Preview(new DataImport.Suunto.Suunto(), dir.Write("bad.c2d", "not xml")));
            }
        }
    }
}
