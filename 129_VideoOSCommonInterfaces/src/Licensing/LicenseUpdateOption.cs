namespace VideoOS.Common.Interfaces.Licensing
{
    public enum LicenseUpdateOption
    {
        /// <summary>
        /// Zero, so an unassigned field of this type means Initialize.
        /// </summary>
        Initialize = 0,
        Update = 1
    }
}
