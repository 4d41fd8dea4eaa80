using System;
using System.Runtime.InteropServices;

namespace DataImport.Polar
{
    /// <summary>
    /// Monitor codes as the HRM file (Monitor=) and the watch interface give them; 33 to 38 are the
    /// newer models read file by file.
    /// </summary>
    public enum POLAR_DEVICELIST
    {
        HRM_S520 = 6,
        HRM_S210 = 8,
        HRM_S410 = 9,
        HRM_S510 = 10,
        HRM_S610 = 11,
        HRM_S710 = 12,
        HRM_S810 = 13,
        HRM_E600 = 15,
        HRM_AXN500 = 20,
        HRM_AXN700 = 21,
        HRM_S625 = 22,
        HRM_S725 = 23,
        HRM_CS400 = 33,
        HRM_CS600X = 34,
        HRM_CS600 = 35,
        HRM_RS400 = 36,
        HRM_RS800 = 37,
        HRM_RS800CX = 38,
        HRM_AXN300 = 50,
        HRM_CS100 = 51,
        HRM_CS200 = 52,
        HRM_CS300 = 53,
        HRM_E200 = 54,
        HRM_E30 = 55,
        HRM_E40 = 56,
        HRM_F11 = 57,
        HRM_F4 = 58,
        HRM_F55 = 59,
        HRM_F6 = 60,
        HRM_RS100 = 61,
        HRM_RS200 = 62,
        HRM_S120 = 63,
        HRM_S150 = 64
    }

    /// <summary>
    /// How the watch is reached: a serial port adapter, the USB adapter or infrared.
    /// </summary>
    public enum PolarSettings_ConnectionType
    {
        COM,
        USB,
        IrDA
    }

    /// <summary>
    /// Link parameter of fnHRMCom_StartIRCommunication.
    /// </summary>
    public enum POLAR_PARAMS_STARTIR
    {
        HRMCOM_PARAM_SERIALPORT = 0,
        HRMCOM_PARAM_IRDA = 1,
        HRMCOM_PARAM_DIRECT_USB = 2
    }

    /// <summary>
    /// Texts of the library's connection dialog.
    /// </summary>
    public enum POLAR_TXTSET
    {
        HRMCOM_TEXT_ERRORS = 0,
        HRMCOM_TEXT_TITLE,
        HRMCOM_TEXT_CANCEL,
        HRMCOM_TEXT_NOANSWER,
        HRMCOM_TEXT_READING,
        HRMCOM_TEXT_RETRY,
        HRMCOM_TEXT_STARTING,
        HRMCOM_TEXT_WRITING
    }

    /// <summary>
    /// General settings of one exchange with the watch.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct POLAR_SSET_GENERAL
    {
        public int iSize;
        public int iConnection;
        public int iMonitorID;
        public bool bConnectionDlg;
        public IntPtr hOwnerWnd;
        [MarshalAs(UnmanagedType.LPStr)]
        public string szDlgMsg;
    }

    /// <summary>
    /// What the watch tells about itself.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct POLAR_SSET_MONITORINFO
    {
        public int iMonitorInUse;
        public int iMonitorSubModel;
        public int iTotalFiles;
        public int iFreeMemoryInBytes;
        public int iTotalMemoryInBytes;
        public int iLowBattery;
    }

    /// <summary>
    /// Header of one exercise on the watch: date as yyyymmdd, start time in seconds from
    /// midnight, duration in seconds, distance in metres, sampling interval in seconds.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct POLAR_EXERCISEFILE
    {
        public int iDate;
        public int iTime;
        public bool bUSTimeMode;
        public int iDuration;
        public int iDistance;
        public int iSamplingRate;
        public int iSamples;
        public int iAscent;
        public int iCalories;
    }

    /// <summary>
    /// The watch interface library HRMCOM.dll.
    /// </summary>
    public static class PolarFncs
    {
        [DllImport("HRMCOM.dll")]
        public static extern bool fnHRMCom_ResetIRCommunication(int iParam);

        [DllImport("HRMCOM.dll", CharSet = CharSet.Ansi)]
        public static extern bool fnHRMCom_StartIRCommunication(POLAR_PARAMS_STARTIR iParam, char[] szPort);

        [DllImport("HRMCOM.dll")]
        public static extern bool fnHRMCom_EndIRCommunication(int iParam);

        [DllImport("HRMCOM.dll", CharSet = CharSet.Ansi)]
        public static extern bool fnHRMCom_SetComText(POLAR_TXTSET iText, string szText);

        [DllImport("HRMCOM.dll")]
        public static extern int fnHRMCom_ReadMonitorInfo(ref POLAR_SSET_GENERAL psg, ref POLAR_SSET_MONITORINFO psmi);

        [DllImport("HRMCOM.dll", EntryPoint = "fnHRMCom_GetPolarHRMonitorName")]
        private static extern IntPtr GetPolarHRMonitorName(int iMonitor, int iSubModel);

        /// <summary>
        /// The library keeps the name; it is copied here, not freed.
        /// </summary>
        public static string fnHRMCom_GetPolarHRMonitorName(int iMonitor, int iSubModel)
        {
            return Marshal.PtrToStringAnsi(GetPolarHRMonitorName(iMonitor, iSubModel));
        }

        [DllImport("HRMCOM.dll")]
        public static extern int fnHRMCom_ReadExercisesData(IntPtr hOwner, bool bStartDialog);

        [DllImport("HRMCOM.dll")]
        public static extern int fnHRMCom_GetExeFileInfo(int iFile, ref POLAR_EXERCISEFILE pef);

        [DllImport("HRMCOM.dll")]
        public static extern int fnHRMCom_GetExeFileInfoEx(IntPtr hOwner, int iFile, ref POLAR_EXERCISEFILE pef);

        [DllImport("HRMCOM.dll")]
        public static extern int fnHRMCom_ReadExerciseFile(IntPtr hOwner, int iFile, bool bStartDialog);

        /// <summary>
        /// Copies up to iCount samples of one channel of the exercise last read; returns how many,
        /// 0 when the channel was not recorded.
        /// </summary>
        [DllImport("HRMCOM.dll")]
        public static extern int fnHRMCom_GetRecordedSamples(int iFile, ExerciseInfoSampleType iType, [Out] int[] samples, int iCount);

        [DllImport("HRMCOM.dll")]
        public static extern bool fnHRMCom_SendFileDeleteCommand(ref POLAR_SSET_GENERAL psg, int iFile, int iDate, int iTime, bool bUSTimeMode);
    }

    /// <summary>
    /// The channels an exercise can hold.
    /// </summary>
    public enum ExerciseInfoSampleType
    {
        HeartRate,
        Speed,
        Cadence,
        Altitude,
        Power,
        PowerBalence,
        PedalIndex,
        Distance,
        AirPressure
    }

    public class ExerciseInfoStatistics
    {
        public Int32 Ascent;
        public Int32 Cal;
    }

    /// <summary>
    /// What LoadInfo learnt about the watch.
    /// </summary>
    public class PolarControl_MonitorData
    {
        public Int32 FileCount;
        public Int32 iProcVolnehoMista;
        public bool LowBateryPas;
        public bool LowBaterySpeed;
        public bool LowBateryMonitor;
        public string MonitorType;
    }

    /// <summary>
    /// One exercise read from the watch: its header and, for each recorded channel, the samples.
    /// </summary>
    public class PolarFile
    {
        private POLAR_EXERCISEFILE polarData;
        private ExerciseInfo exerciseInfo;
        private bool isValid;

        public PolarFile(POLAR_EXERCISEFILE exe, int index)
        {
            polarData = exe;
            exerciseInfo = new ExerciseInfo(index);
            exerciseInfo.Statistics = new ExerciseInfoStatistics();
            try
            {
                exerciseInfo.Date = new DateTime(exe.iDate / 10000, exe.iDate / 100 % 100, exe.iDate % 100).AddSeconds(exe.iTime);
                exerciseInfo.Duration = TimeSpan.FromSeconds(exe.iDuration);
                exerciseInfo.Distance = exe.iDistance;
                exerciseInfo.SamplingInterval = exe.iSamplingRate;
                exerciseInfo.SampleNumber = exe.iSamples;
                exerciseInfo.Statistics.Ascent = exe.iAscent;
                exerciseInfo.Statistics.Cal = exe.iCalories;

                foreach (ExerciseInfoSampleType type in Enum.GetValues(typeof(ExerciseInfoSampleType)))
                {
                    int[] samples = new int[exe.iSamples];
                    if (exe.iSamples > 0 && PolarFncs.fnHRMCom_GetRecordedSamples(index, type, samples, exe.iSamples) == exe.iSamples)
                    {
                        exerciseInfo.Samples[type] = samples;
                    }
                }
                isValid = true;
            }
            catch (ArgumentOutOfRangeException)
            {
                isValid = false;
            }
        }

        public bool IsValid
        {
            get { return isValid; }
        }

        public POLAR_EXERCISEFILE PolarData
        {
            get { return polarData; }
        }

        public ExerciseInfo ExerciseInfo
        {
            get { return exerciseInfo; }
        }

        public Int32 Distance
        {
            get { return exerciseInfo.Distance; }
        }

        public TimeSpan Duration
        {
            get { return exerciseInfo.Duration; }
        }
    }
}
