/*
 * Turns Polar exercise data into DataImportRecord objects with per-sample values and hands each
 * one to the inherited AddRecord. PreviewRecords is the entry point. When comm_interface is File
 * it parses every path in FilePath through LoadDataFromFile, which reads the text sections of one
 * file. Otherwise it drives the shared PolarControl instance over COM, USB or IrDA and converts
 * each PolarFile it loads. The nRecordID counter numbers records in the order they are added, and
 * Save, DeleteRecords and LoadRecords throw when called.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using Data;

namespace DataImport.Polar
{
    /// <summary>
    /// Implements the import-specific access to Polar devices.
    /// </summary>
    public class Polar : ImportDataObject
    {
        /// <summary>
        /// Caches the Polar COM object.
        /// </summary>
        private static PolarControl myPolar;

        /// <summary>
        /// Next record ID. PreviewRecords resets it to 0 only on the file branch, so on the device
        /// branch numbering continues from earlier calls on the same instance.
        /// </summary>
        private int nRecordID = 0;

        /// <summary>
        /// Initializes the Polar object.
        /// </summary>
        public Polar()
        {
            // myPolar is static, so every new Polar rebinds the one field shared by all instances
            // to PolarControl.Instance, and the device branch of PreviewRecords works on that
            // shared object.
            myPolar = PolarControl.Instance;

            /// limit the available interfaces
            CanConnectViaUSB = true;
            CanConnectViaIrDA = true;
            CanConnectViaFile = true;
            CanConnectViaCOM = true;

            /// device .NET interface limited
            CanConnectViaANT = false;
            CanConnectViaBlueTooth = false;
            CanConnectViaTCPIP = false;
            CanConnectViaRegDevice = false;

            /// default settings
            COMPort = "COM1";

            /// default values
            DescrFile = PolarResources.DescrFile;
            DescrIrDA = PolarResources.DescrIrDA;
            DescrUSB = PolarResources.DescrUSB;
            DescrCOM = PolarResources.DescrCOM;
            FileFilter = PolarResources.FileFilter;

            /// device .NET interface limited
            devicetype = enumDeviceType.Polar;
            // File is the default interface, so PreviewRecords takes the FilePath branch unless
            // the consumer changes comm_interface before calling it.
            comm_interface = enumCommInterface.File;

            /// UI elements should not be created in this .ctor
            /// leave to the consumer of this data control element.
        }

        /// <summary>
        /// Saves device properties to the XML database file 
        /// appropriate for this device type as specified by the
        /// devicetype property.
        /// </summary>
        /// <returns>Returns the success of the operation as integer.</returns>
        public override int Save()
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Deletes records on the device that are displayed in the data grid view.
        /// </summary>
        /// <returns>Returns the success of the operation as integer.</returns>
        public override int DeleteRecords()
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Retrievs all records from the device.
        /// </summary>
        /// <returns>Returns the success of the operation as integer.</returns>
        public override int LoadRecords()
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Retrievs all records from the device.
        /// </summary>
        /// <returns>Returns the success of the operation as integer.</returns>
        public override int PreviewRecords(bool bIsRouteImport)
        {
            // Returns 0 on success and -2 when the device connection cannot be opened. It returns
            // -1 for any exception, including a nonzero result from LoadDataFromFile, which also
            // stops the remaining files from being read.
            DataImportRecord record;
            DateTime time;

            try
            {
                if (comm_interface == enumCommInterface.File)
                {
                    // IDs restart at 0 for each file preview, so records from several files get
                    // consecutive IDs 0, 1, 2 in FilePath order.
                    nRecordID = 0;
                    foreach (string file in FilePath)
                    {
                        // LoadDataFromFile reports failure as -1, -2 or -3. That code is turned
                        // into an exception here, so the catch below maps every file failure to
                        // -1.
                        if (this.LoadDataFromFile(file, bIsRouteImport) != 0)
                        {
                            throw new Exception("Error in LoadDataFromFile. Error code");
                        }
                    }
                }
                else
                {
                    myPolar.BlockedHwnd = BlockedHwnd;
                    // comm_interface is mapped to the control's connection type, and any value
                    // other than COM or USB falls through to IrDA.
                    if (comm_interface == enumCommInterface.COM)
                    {
                        myPolar.CommInterface = PolarSettings_ConnectionType.COM;
                        // The COMPort setting, "COM1" by default, is passed to the control only on
                        // the COM interface.
                        myPolar.COMPort = COMPort;
                    }
                    else if (comm_interface == enumCommInterface.USB)
                    {
                        myPolar.CommInterface = PolarSettings_ConnectionType.USB;
                    }
                    else
                    {
                        myPolar.CommInterface = PolarSettings_ConnectionType.IrDA;
                    }

                    // An already open connection is closed, the thread pauses 100 ms, and the
                    // connection is opened again. This way the load always runs on a connection
                    // opened after the settings above were assigned. In both branches a failed
                    // open ends the call with -2 before anything is loaded.
                    if (myPolar.IsConnected)
                    {
                        myPolar.CloseConnection();
                        System.Threading.Thread.Sleep(100);
                        if (!myPolar.OpenConnection()) { return -2; }
                    }
                    else
                    {
                        if (!myPolar.OpenConnection()) { return -2; }
                    }

                    // LoadInfo runs before LoadData. When LoadData returns false no records are
                    // added and the method still returns 0.
                    myPolar.LoadInfo();
                    if (myPolar.LoadData())
                    {
                        foreach (PolarFile file in myPolar.Files)
                        {
                            // we wont apply any filters here.
                            // filters will be applied when we import the files on the client side;

                            record = new DataImportRecord();
                            record.Distance = Convert.ToDouble(file.Distance);
                            // The duration's Ticks become a DateTime counted from DateTime's zero
                            // tick, so TotalTime holds the length as a time of day on that base.
                            record.TotalTime = new DateTime(file.Duration.Ticks);
                            record.StartTime = file.ExerciseInfo.Date;
                            record.Ascending = file.ExerciseInfo.Statistics.Ascent;
                            record.SamplingInterval = file.ExerciseInfo.SamplingInterval;
                            record.Calories = file.ExerciseInfo.Statistics.Cal;
                            // GetMonitorInfo is called again for every file. Its MonitorType
                            // becomes the Note and, further down, the DeviceName.
                            record.Note = myPolar.GetMonitorInfo().MonitorType;
                            record.RecordID = nRecordID++;

                            // Sample times are offsets on a fixed base day, and the first sample
                            // sits at the base itself. With SamplingInterval 5 the samples get 0
                            // s, 5 s and 10 s after midnight.
                            time = new DateTime(1900, 1, 1, 0, 0, 0);
                            // SampleNumber bounds the loop, and each channel present in the
                            // Samples dictionary is read at index i. Every present channel list
                            // must therefore hold at least SampleNumber values. An absent channel
                            // leaves that field of the sample at its default.
                            for (int i = 0; i < file.ExerciseInfo.SampleNumber; i++)
                            {
                                DataImportRecordSample sample = new DataImportRecordSample();
                                sample.Time = time;
                                time = time.AddSeconds(record.SamplingInterval);

                                if (file.ExerciseInfo.Samples.ContainsKey(ExerciseInfoSampleType.Distance))
                                { sample.Distance = file.ExerciseInfo.Samples[ExerciseInfoSampleType.Distance][i]; }
                                if (file.ExerciseInfo.Samples.ContainsKey(ExerciseInfoSampleType.Altitude))
                                { sample.Altitude = file.ExerciseInfo.Samples[ExerciseInfoSampleType.Altitude][i]; }
                                if (file.ExerciseInfo.Samples.ContainsKey(ExerciseInfoSampleType.Cadence))
                                { sample.Cadence = file.ExerciseInfo.Samples[ExerciseInfoSampleType.Cadence][i]; }
                                if (file.ExerciseInfo.Samples.ContainsKey(ExerciseInfoSampleType.AirPressure))
                                { sample.AirPressure = file.ExerciseInfo.Samples[ExerciseInfoSampleType.AirPressure][i]; }
                                if (file.ExerciseInfo.Samples.ContainsKey(ExerciseInfoSampleType.HeartRate))
                                { sample.HRM = file.ExerciseInfo.Samples[ExerciseInfoSampleType.HeartRate][i]; }
                                if (file.ExerciseInfo.Samples.ContainsKey(ExerciseInfoSampleType.PedalIndex))
                                { sample.PedallingIndex = file.ExerciseInfo.Samples[ExerciseInfoSampleType.PedalIndex][i]; }
                                if (file.ExerciseInfo.Samples.ContainsKey(ExerciseInfoSampleType.PowerBalence))
                                { sample.PowerBalance = file.ExerciseInfo.Samples[ExerciseInfoSampleType.PowerBalence][i]; }
                                // Device speed values are divided by 10, so 253 becomes 25.3.
                                if (file.ExerciseInfo.Samples.ContainsKey(ExerciseInfoSampleType.Speed))
                                { sample.Speed = Convert.ToDouble(file.ExerciseInfo.Samples[ExerciseInfoSampleType.Speed][i]) / 10; }
                                if (file.ExerciseInfo.Samples.ContainsKey(ExerciseInfoSampleType.Power))
                                { sample.Watts = file.ExerciseInfo.Samples[ExerciseInfoSampleType.Power][i]; }
                                record.Samples.Add(sample);
                            }

                            record.DeviceName = record.Note;
                            record.DeviceTypeId = Data.DeviceBrands.polar;
                            // bIsRouteImport is passed through unchanged to AddRecord for every
                            // record.
                            AddRecord(record, bIsRouteImport);
                        }
                    }
                } 
            }
            catch (Exception)
            {
                /// on any error return -1
                return -1;
            }

            /// return success
            return 0;
        }

        /// <summary>
        /// Parses one text exercise file into a single DataImportRecord and passes it to AddRecord.
        /// Returns 0 on success, -1 without an SMode= key and -2 without an Interval= key. Any
        /// exception gives -3, such as a missing key, section or column, or text that does not
        /// parse as a number. Lines must end in \r, because several values are cut at the first \r.
        /// </summary>
        protected int LoadDataFromFile(string strFilePath, bool bIsRouteImport)
        {
            try
            {
                // The whole file is held in one string, and every key below is found by IndexOf on
                // that string.
                string content = File.ReadAllText(strFilePath);
                // Starts as metric, and the units digit of SMode overrides it.
                bool MetricUnit = true;

                int nSRow = content.IndexOf("SMode=");
                if (nSRow < 0) { return -1; } /// missing parameters

                int nRow = content.IndexOf("Interval=");
                if (nRow < 0) { return -2; } /// missing parameters



                //     General sections
                //
                /// version
                string Version = content.Substring(content.IndexOf("Version="), 11);
                // "Version=" plus three characters fills the 11-character window, so Version keeps
                // exactly three characters. Those characters select the SMode layout below.
                Version = Version.Substring(Version.IndexOf("=") + 1, 3);


                /// monitor type
                string Monitor = content.Substring(content.IndexOf("Monitor="), 10);
                // The two characters after "Monitor=" are parsed as an int and cast to
                // POLAR_DEVICELIST. A value matching no case falls to the default resource text,
                // and a non-numeric value fails the file with -3.
                Monitor = Monitor.Substring(Monitor.IndexOf("=") + 1, 2);
                POLAR_DEVICELIST polarDevice = (POLAR_DEVICELIST)int.Parse(Monitor);
                switch (polarDevice)
                {
                    case POLAR_DEVICELIST.HRM_AXN300: Monitor = "Polar AXN300"; break;
                    case POLAR_DEVICELIST.HRM_AXN500: Monitor = "Polar AXN500"; break;
                    case POLAR_DEVICELIST.HRM_AXN700: Monitor = "Polar AXN700"; break;
                    case POLAR_DEVICELIST.HRM_CS100: Monitor = "Polar CS100"; break;
                    case POLAR_DEVICELIST.HRM_CS200: Monitor = "Polar CS200"; break;
                    case POLAR_DEVICELIST.HRM_CS300: Monitor = "Polar CS300"; break;
                    case POLAR_DEVICELIST.HRM_CS400: Monitor = "Polar CS400"; break;
                    case POLAR_DEVICELIST.HRM_CS600: Monitor = "Polar CS600"; break;
                    case POLAR_DEVICELIST.HRM_CS600X: Monitor = "Polar CS600X"; break;
                    case POLAR_DEVICELIST.HRM_E200: Monitor = "Polar E200"; break;
                    case POLAR_DEVICELIST.HRM_E30: Monitor = "Polar E30"; break;
                    case POLAR_DEVICELIST.HRM_E40: Monitor = "Polar E40"; break;
                    case POLAR_DEVICELIST.HRM_E600: Monitor = "Polar E600"; break;
                    case POLAR_DEVICELIST.HRM_F11: Monitor = "Polar F11"; break;
                    case POLAR_DEVICELIST.HRM_F4: Monitor = "Polar F4"; break;
                    case POLAR_DEVICELIST.HRM_F55: Monitor = "Polar F55"; break;
                    case POLAR_DEVICELIST.HRM_F6: Monitor = "Polar F6"; break;
                    case POLAR_DEVICELIST.HRM_RS100: Monitor = "Polar RS100"; break;
                    case POLAR_DEVICELIST.HRM_RS200: Monitor = "Polar RS200"; break;
                    case POLAR_DEVICELIST.HRM_RS400: Monitor = "Polar RS400"; break;
                    case POLAR_DEVICELIST.HRM_RS800: Monitor = "Polar RS800"; break;
                    case POLAR_DEVICELIST.HRM_RS800CX: Monitor = "Polar RS800CX"; break;
                    case POLAR_DEVICELIST.HRM_S120: Monitor = "Polar S120"; break;
                    case POLAR_DEVICELIST.HRM_S150: Monitor = "Polar S150"; break;
                    case POLAR_DEVICELIST.HRM_S210: Monitor = "Polar S210"; break;
                    case POLAR_DEVICELIST.HRM_S410: Monitor = "Polar S410"; break;
                    case POLAR_DEVICELIST.HRM_S510: Monitor = "Polar S510"; break;
                    case POLAR_DEVICELIST.HRM_S520: Monitor = "Polar S520"; break;
                    case POLAR_DEVICELIST.HRM_S610: Monitor = "Polar S610"; break;
                    case POLAR_DEVICELIST.HRM_S625: Monitor = "Polar S625"; break;
                    case POLAR_DEVICELIST.HRM_S710: Monitor = "Polar S710"; break;
                    case POLAR_DEVICELIST.HRM_S725: Monitor = "Polar S725"; break;
                    case POLAR_DEVICELIST.HRM_S810: Monitor = "Polar S810"; break;
                    default: Monitor = PolarResources.PolarDevice_File; break;
                }


                // unit section 
                bool bCadence = false;
                bool bAltitude = false;
                bool bPower = false;
                bool bSpeed = false;
                bool bPowerBalance = false;
                bool bPedalIndex = false;

                // The SMode layout depends on Version: 102 and 105 use three digits, 106 uses
                // eight and every other version uses nine. The flags set here decide which
                // [HRData] columns are read.
                if (Version == "102" || Version == "105")
                {
                    string SMode = content.Substring(content.IndexOf("SMode="), 15);
                    // For 102 and 105 the first digit alone chooses between cadence (0) and
                    // altitude (1), so at most one of them is set. The third digit is the units
                    // flag, with 0 meaning metric.
                    SMode = SMode.Substring(SMode.IndexOf("=") + 1, 3);
                    bSpeed = false;
                    bCadence = int.Parse(SMode.Substring(0, 1)) == 0;
                    bAltitude = int.Parse(SMode.Substring(0, 1)) == 1;
                    bPower = false;
                    bPowerBalance = false;
                    bPedalIndex = false;
                    MetricUnit = int.Parse(SMode.Substring(2, 1)) == 0;
                }
                else if (Version == "106")
                {
                    // (Speed)(Cadence)(Alt)(Power)(PowerBalance)(PedaIndex)(Empty)(Units)
                    string SMode = content.Substring(content.IndexOf("SMode="), 20);
                    // For example, "SMode=11101000" sets speed, cadence, altitude and power
                    // balance and clears power and pedal index. Its digit at index 7 is 0, so the
                    // data stays metric, and the digit at index 6 is not read.
                    SMode = SMode.Substring(SMode.IndexOf("=") + 1, 8);
                    bSpeed = int.Parse(SMode.Substring(0, 1)) == 1;
                    bCadence = int.Parse(SMode.Substring(1, 1)) == 1;
                    bAltitude = int.Parse(SMode.Substring(2, 1)) == 1;
                    bPower = int.Parse(SMode.Substring(3, 1)) == 1;
                    bPowerBalance = int.Parse(SMode.Substring(4, 1)) == 1;
                    bPedalIndex = int.Parse(SMode.Substring(5, 1)) == 1;
                    MetricUnit = int.Parse(SMode.Substring(7, 1)) == 0;
                }
                else
                {
                    // (Speed)(Cadence)(Alt)(Power)(PowerBalance)(PedaIndex)(Empty)(Units)(UnitsAlt)
                    string SMode = content.Substring(content.IndexOf("SMode="), 21);
                    // Uses the same digit positions as version 106, with nine digits taken after
                    // the '='.
                    SMode = SMode.Substring(SMode.IndexOf("=") + 1, 9);
                    bSpeed = int.Parse(SMode.Substring(0, 1)) == 1;
                    bCadence = int.Parse(SMode.Substring(1, 1)) == 1;
                    bAltitude = int.Parse(SMode.Substring(2, 1)) == 1;
                    bPower = int.Parse(SMode.Substring(3, 1)) == 1;
                    bPowerBalance = int.Parse(SMode.Substring(4, 1)) == 1;
                    bPedalIndex = int.Parse(SMode.Substring(5, 1)) == 1;
                    MetricUnit = int.Parse(SMode.Substring(7, 1)) == 0;
                    int.Parse(SMode.Substring(8, 1));
                }

                // date/time/interval parameters
                string Date = content.Substring(content.IndexOf("Date="), 20);
                // Date= is followed by eight digits, read below as a four-digit year, a two-digit
                // month and a two-digit day.
                Date = Date.Substring(Date.IndexOf("=") + 1, 8);
                string StartTime = content.Substring(content.IndexOf("StartTime="), 40);
                StartTime = StartTime.Substring(StartTime.IndexOf("=") + 1);
                // The value runs to the first \r within the 40-character window. Without one,
                // IndexOf gives -1 and Substring throws, so the file fails with -3.
                StartTime = StartTime.Substring(0, StartTime.IndexOf("\r"));                
                // Any fractional seconds after a dot are dropped.
                if (StartTime.IndexOf(".") > 0) { StartTime = StartTime.Substring(0, StartTime.IndexOf(".")); }
                DateTime dtStartTime;
                // A colon after index 1 means a two-digit hour. "9:05:30" has its colon at 1 and
                // is read as H:mm:ss, giving 9, 05 and 30, while "14:05:30" is read as HH:mm:ss.
                if (StartTime.IndexOf(":") > 1)
                { dtStartTime = new DateTime(Int32.Parse(Date.Substring(0, 4)), Int32.Parse(Date.Substring(4, 2)), Int32.Parse(Date.Substring(6, 2)), Int32.Parse(StartTime.Substring(0, 2)), Int32.Parse(StartTime.Substring(3, 2)), Int32.Parse(StartTime.Substring(6, 2)), 0); }
                else
                { dtStartTime = new DateTime(Int32.Parse(Date.Substring(0, 4)), Int32.Parse(Date.Substring(4, 2)), Int32.Parse(Date.Substring(6, 2)), Int32.Parse(StartTime.Substring(0, 1)), Int32.Parse(StartTime.Substring(2, 2)), Int32.Parse(StartTime.Substring(5, 2)), 0); }

                // duration
                string Length = content.Substring(content.IndexOf("Length="), 40);
                int Milliseconds = 0;
                Length = Length.Substring(Length.IndexOf("=") + 1);                
                Length = Length.Substring(0, Length.IndexOf("\r"));
                
                if (Length.IndexOf(".") > 0)
                {
                    // Only the single digit after the dot is kept, and it is passed as the
                    // millisecond argument. "1:02:03.4" gives 1 h, 2 min, 3 s and 4 ms.
                    Milliseconds = Int32.Parse(Length.Substring(Length.IndexOf(".") + 1, 1));
                    Length = Length.Substring(0, Length.IndexOf("."));
                }
                DateTime dtTotalTime;
                // Uses the same one- or two-digit hour rule as the start time. The length is
                // stored as a time of day on a fixed base day, so an hour value above 23 makes the
                // DateTime constructor throw.
                if (Length.IndexOf(":") > 1)
                { dtTotalTime = new DateTime(1900, 1, 1, Int32.Parse(Length.Substring(0, 2)), Int32.Parse(Length.Substring(3, 2)), Int32.Parse(Length.Substring(6, 2)), Milliseconds); }
                else
                { dtTotalTime = new DateTime(1900, 1, 1, Int32.Parse(Length.Substring(0, 1)), Int32.Parse(Length.Substring(2, 2)), Int32.Parse(Length.Substring(5, 2)), Milliseconds); }

                // interval
                string Interval = content.Substring(content.IndexOf("Interval="), 40);
                // The 20-character window after the '=' must contain the \r that ends the line,
                // and the text before it must parse as an int.
                Interval = Interval.Substring(Interval.IndexOf("=") + 1, 20);
                Interval = Interval.Substring(0, Interval.IndexOf("\r"));                
                int nInterval = Int32.Parse(Interval);


                //     Splits sections
                //
                char delimiter = '\t';
                string[] sSplitParts;
                List<SplitPosition> Splits = new List<SplitPosition>();
                // The split block runs from [IntTimes] up to [IntNotes]. Without either header the
                // start or length is negative and Substring throws.
                string sSplits = content.Substring(content.IndexOf("[IntTimes]"), content.IndexOf("[IntNotes]") - content.IndexOf("[IntTimes]"));
                StringReader rdSplits = new StringReader(sSplits);
                rdSplits.ReadLine(); // [IntTimes]
                sSplits = rdSplits.ReadLine();
                // Each split takes five lines: four rows of tab-separated values and one blank
                // line. The loop stops at the first empty line or the end of the block where a
                // first row is expected.
                while (!string.IsNullOrEmpty(sSplits))
                {
                    // first Row
                    sSplitParts = sSplits.Split(delimiter);
                    SplitPosition Split = new SplitPosition();
                    // The first column is a time of day joined to the start date's short date
                    // string and parsed with the current culture. If parsing fails, the split
                    // falls back to midnight of the start day.
                    string splitsplohi = dtStartTime.ToShortDateString() + " " + sSplitParts[0];
                    if (!DateTime.TryParse(splitsplohi, out Split.dtSplitTime)) { Split.dtSplitTime = new DateTime(dtStartTime.Year, dtStartTime.Month, dtStartTime.Day, 0, 0, 0, 0); }
                    // The rest of the first row holds, in columns 1 to 4, the actual, minimum,
                    // average and maximum heart rate.
                    Split.nActualHRM = Int32.Parse(sSplitParts[1]);
                    Split.nMinHRM = Int32.Parse(sSplitParts[2]);
                    Split.nAvgHRM = Int32.Parse(sSplitParts[3]);
                    Split.nMaxHRM = Int32.Parse(sSplitParts[4]);
                    // second row
                    sSplits = rdSplits.ReadLine();
                    sSplitParts = sSplits.Split(delimiter);
                    // Column 3 of the second row is divided by 10, so 253 gives 25.3.
                    Split.fSpeed = float.Parse(sSplitParts[3]) / 10.0f;
                    Split.nCadence = Int32.Parse(sSplitParts[4]);
                    Split.nAltitude = Int32.Parse(sSplitParts[5]);
                    // third row
                    sSplits = rdSplits.ReadLine();
                    sSplitParts = sSplits.Split(delimiter);
                    // Only column 4 of the third row is used, as the split distance.
                    Split.nSplitDistance = Convert.ToDouble(sSplitParts[4]);
                    // fourth row
                    sSplits = rdSplits.ReadLine();
                    sSplitParts = sSplits.Split(delimiter);
                    Split.nPower = Int32.Parse(sSplitParts[2]);
                    // Integer division drops the last digit, so 215 gives 21.
                    Split.nTemperature = (Int32.Parse(sSplitParts[3]) / 10);
                    // empty line
                    sSplits = rdSplits.ReadLine();

                    /// if the data in the file was not metric, we force it back to metric units.
                    if (!MetricUnit)
                    {
                        // Only speed, split distance and altitude are converted from English to
                        // metric units. Heart rate, cadence, power and temperature are kept as
                        // read.
                        Split.fSpeed = (float)ProgramDataUnit.ConvertLenghtUnit((float)Split.fSpeed, ProgramDataUnits.English, ProgramDataUnits.Metric);
                        Split.nSplitDistance = ProgramDataUnit.ConvertLenghtUnit((float)Split.nSplitDistance, ProgramDataUnits.English, ProgramDataUnits.Metric);
                        Split.nAltitude = (int)ProgramDataUnit.ConvertHeightUnit(Split.nAltitude, ProgramDataUnits.English, ProgramDataUnits.Metric);
                    }


                    Splits.Add(Split);
                    // This reads the next split's first row, because the blank separator was
                    // already consumed above.
                    sSplits = rdSplits.ReadLine();
                }
                rdSplits.Close(); rdSplits.Dispose();


                //    HRM section
                //
                sSplits = content.Substring(content.IndexOf("[HRData]"));
                List<DataImportRecordSample> Samples = new List<DataImportRecordSample>();
                // [HRData] runs to the end of the file. Rows are read until the first empty line
                // or the end of the text, and each row becomes one sample.
                rdSplits = new StringReader(sSplits);
                rdSplits.ReadLine(); // [HRData]
                sSplits = rdSplits.ReadLine();
                while (!string.IsNullOrEmpty(sSplits))
                {
                    // count is the column cursor. HR is always column 0, and the optional columns
                    // follow only for flags that are set, in the order speed, cadence, altitude,
                    // power, balance, pedal index; balance and pedal index share one column when
                    // both are set. With only speed and altitude set, the columns
                    // are HR 0, speed 1, altitude 2.
                    int count = 1;
                    sSplitParts = sSplits.Split(delimiter);
                    DataImportRecordSample Sample = new DataImportRecordSample();
                    Sample.HRM = Int32.Parse(sSplitParts[0]);
                    if (bSpeed)
                    {
                        // Speed is divided by 10 and is converted to metric only when the file's
                        // units are not metric.
                        Sample.Speed = float.Parse(sSplitParts[count]) / 10.0f;
                        if (!MetricUnit)
                        {
                            Sample.Speed = ProgramDataUnit.ConvertLenghtUnit((float)Sample.Speed, ProgramDataUnits.English, ProgramDataUnits.Metric);
                        }
                        count++;
                    }
                    if (bCadence)
                    {
                        Sample.Cadence = Int32.Parse(sSplitParts[count]);
                        count++;
                    }
                    if (bAltitude)
                    {
                        Sample.Altitude = Int32.Parse(sSplitParts[count]);
                        if (!MetricUnit)
                        {
                            Sample.Altitude = (int)ProgramDataUnit.ConvertHeightUnit((float)Sample.Altitude, ProgramDataUnits.English, ProgramDataUnits.Metric);
                        }
                        count++;
                    }
                    if (bPower)
                    {
                        Sample.Watts = Int32.Parse(sSplitParts[count]);
                        count++;
                    }
                    if (bPowerBalance)
                    {
                        // Power balance is the low byte of its column and pedal index the high
                        // byte. A value of 7730 (0x1E32) gives balance 50 and pedal index 30.
                        Sample.PowerBalance = Int32.Parse(sSplitParts[count]) & 0xFF;
                        if (!bPedalIndex) { count++; }
                    }
                    if (bPedalIndex)
                    {
                        Sample.PedallingIndex = (Int32.Parse(sSplitParts[count]) & 0xFF00) / 0x100;
                        count++;
                    }
                    Samples.Add(Sample);                   

                    sSplits = rdSplits.ReadLine();
                }
                rdSplits.Close(); rdSplits.Dispose();



                DataImportRecord record = new DataImportRecord();
                // Calories are not read from the file and stay 0. The record carries one sample
                // per [HRData] row and one split per [IntTimes] group.
                record.Calories = 0;
                record.SamplingInterval = nInterval;
                record.StartTime = dtStartTime;
                record.TotalTime = dtTotalTime;   
                record.Note = Monitor;                
                record.Samples = Samples;
                record.Splits = Splits;
                // The instance counter gives this record the next ID after any earlier file of the
                // same preview.
                record.RecordID = nRecordID++;
                record.DeviceName = record.Note;
                record.DeviceTypeId = Data.DeviceBrands.polar;
                // AddRecord is reached only after every section has parsed, so a file that fails
                // adds no record.
                AddRecord(record, bIsRouteImport);                
            }
            catch
            {
                return -3; /// something went wrong loading the file
            }
            return 0;
        }

    }

}
