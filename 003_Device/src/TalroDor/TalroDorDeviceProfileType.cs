namespace Device.TalroDor
{
    public delegate void TalroDorDeviceProfileAction(TalroDorDeviceProfile p);

    /// <summary>
    /// TalroDor profile kinds; implicit values, so add new members at the end.
    /// </summary>
    public enum TalroDorDeviceProfileType
    {
        RU_CRU,
        RU_PowerBeam,
        LowEndTrainer,
        HeartRate,
        Cadence,
        Joule,
        HUB,
        PowerTap,
        SRM,
        RU_KICKR
    }
}
