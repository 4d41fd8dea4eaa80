/*
 * Declares the shared vocabulary of the device layer: delegates for device, button and error
 * callbacks, and enums for monitor phase, device model, control mode, sport, maker and button.
 * Device_Type and DeviceMonitorStatus give every member an explicit number. The other enums count
 * up from their first member, so inserting a member in the middle renumbers everything after it.
 * ManufacturerType numbers only Unknown = 0 and DeviceButton only GearUpButton = 0; the rest
 * follow on by one.
 */
using System;
using Device.TalroDor;

namespace Device
{
    /// <summary>
    /// Callback that receives the device raising the event; the test devices pass themselves.
    /// </summary>
    public delegate void DeviceAction(GeneralDevice dev);
    /// <summary>
    /// Adds which button was pressed; TestDevice forwards the form's clicks through it with itself
    /// as sender.
    /// </summary>
    public delegate void DeviceButtonAction(GeneralDevice dev, DeviceButton button);
    public enum DeviceMonitorStatus
    {
        status_None = 0
        ,status_BeforeRide = 1
        ,status_Ride = 2
        ,status_AfterRide = 3
    }

    /// <summary>
    /// Values run from 0 through 64 with none skipped or repeated; each is written out, so
    /// reordering lines changes no number.
    /// </summary>
    public enum Device_Type
    {

        /// <summary>
        /// Unknown is 0, so a default-initialized Device_Type reads as Unknown.
        /// </summary>
        Unknown = 0,

        SRM = 1,

        Cyclus2 = 2,

        RENVEVIA_PowerBeam = 3,

        RENVEVIA_IC400 = 4,

        ANT_Device = 5,

        AirStreem = 6,

        ELNERIO_OLD=7,

        ELNERIO_ERGORACER = 8,
        ELNERIO_ERGORACE = 9,
        ELNERIO_MARATHON = 10,
        ELNERIO_BOSTON = 11,
        ELNERIO_RX1 = 12,
        ELNERIO_MX1 = 13,
        ELNERIO_XTR1 = 14,
        ELNERIO_EX1 = 15,
        ELNERIO_RX7 = 16,
        ELNERIO_XROWE3 = 17,
        ELNERIO_XTR2 = 18,
        ELNERIO_AXIOMP2 = 19,
        ELNERIO_DX1 = 20,
        ELNERIO_CTR2 = 21,
        ELNERIO_ErgoCoach = 22,
        ELNERIO_X7 = 23,
        ELNERIO_SynCrossV3 = 24,
        ELNERIO_SATURA = 25,
        ELNERIO_X3 = 26,
        ELNERIO_X5 = 27,
        ELNERIO_E5 = 28,
        ELNERIO_E7 = 29,
        ELNERIO_X1 = 30,
        ELNERIO_ELYX5 = 31,
        ELNERIO_ELYX7 = 32,
        ELNERIO_E3 = 33,
        ELNERIO_EXT7 = 34,
        ELNERIO_SATURA_EXT = 35,
        ELNERIO_UNIX_E = 36,
        ELNERIO_Cycle = 37,
        ELNERIO_Run = 38,
        ELNERIO_Lyps = 39,

        DALTANIA_ErgoBike_Premium=40,
        DALTANIA_ErgoRun_Premium = 41,
        DALTANIA_ErgoLyps_Premium= 42,
        DALTANIA_RTS8080 = 43,
        DALTANIA_RTS8008 = 44,
        DALTANIA_Therapie = 45,
        DALTANIA_VitaDeLuxe= 46,
	DALTANIA_Fitness=47,
        DALTANIA_Cardio = 48,
        DALTANIA_DaltaniaClassicLine = 49,
        DALTANIA_Classis_Bike = 50,
        DALTANIA_Classis_Lyps = 51,
        DALTANIA_Classic_Run = 52,
        DALTANIA_ErgoBike_8008 = 53,
        DALTANIA_ErgoBike_Vita3 = 54,
        DALTANIA_ErgoRun_Classic = 55,
        DALTANIA_ErgoLyps_8080 = 56,

        TestErgometer = 57,

        RealAxiom4 = 58,
        RealAxiom4_5 = 59,
        RealPower = 60,
        RealAxiom6 = 61,

        Trax = 62,
        RealTour = 63,
        KICKR = 64,
    }

    /// <summary>
    /// None is 0 and so the default; the test devices answer true from SupportControlMode for every
    /// member.
    /// </summary>
    public enum ControlModeType
    {
        None,
        Wat,
        Slope
    }

    /// <summary>
    /// unknown is 0 and so the default; TestDevice and TestTransformDevice turn Gearing off only
    /// for running.
    /// </summary>
    public enum DeviceSportType
    {
        unknown,
        cycling,
        running,
        rowing,
        walking
    }

    public enum ManufacturerType
    {
        Unknown = 0,
        TalroDor,
        ELNERIO,
        DALTANIA,
        Cyclus,
        ANT,
        AirStreem,
        ELITE,
        ErgoLine
    }

    /// <summary>
    /// Only GearUpButton is numbered; the Cyclus, Elite and remote-control groups continue the
    /// count, so CyclusOK is 13 and RemoteControlRightLong is 26.
    /// </summary>
    public enum DeviceButton
    {
        GearUpButton = 0,
        GearDownButton,
        IntervalButton,
        EndWorkoutButton,
        PauseWorkoutButton,
        ResumeWorkoutButton,
        ResistanceUpButton,
        ResistanceDownButton,
        ResistanceSelectButton,
        HomeButton,
        ResetButton,
        RunningStartButton,
        RunningStopButton,

        CyclusOK,
        CyclusESC,
        CyclusLeft,
        CyclusRight,

        ElitePlus,
        EliteMinus,
        EliteTAB,
        EliteEnter,

        RemoteControlLeft,
        RemoteControlLeftLong,
        RemoteControlMiddle,
        RemoteControlMiddleLong,
        RemoteControlRight,
        RemoteControlRightLong
    }
    /// <summary>
    /// Error callback carrying a message string together with an Exception.
    /// </summary>
    public delegate void ErrorInput(string usrMsg, Exception origException);
}
