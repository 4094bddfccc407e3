namespace VideoOS.Common.Interfaces.Licensing
{
    public enum CustomLicensingType
    {
        /// <summary>
        /// Zero, the value an unassigned field of this type holds.
        /// </summary>
        Unknown = 0,
        ZeroLicenseType,
        // Values the licence and connection code of the common integration (064) uses; appended so
        // that the numbers above stay.
        UnknownLicenseType,
        // Values the management server's licence engine (059) uses; appended so that the numbers above stay.
        CameraBased,
    }
}
