namespace NetSync
{
    /// <summary>
    /// State of the licence certification of this PC, read from the service's return code.
    /// </summary>
    public enum CertificationResult
    {
        NotFinished,
        Success,
        OutOfService,
        PCBanned,
        CriticalUpdateError,
        LicenceExpired,
        TestLicenceLimit,
        ActivationError,
        InternalError
    }
}
