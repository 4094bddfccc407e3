namespace VideoOS.Common.Interfaces.Licensing
{
    public enum LicenseUpdateOption
    {
        /// <summary>
        /// Zero, so an unassigned field of this type means Initialize.
        /// </summary>
        Initialize = 0,
        Update = 1,
        // Values the management server's licence engine (059) uses; appended so that the numbers above stay.
        Offline,
        Online,
        Override,
        DataConversion
    }
}
