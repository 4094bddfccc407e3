namespace VideoOS.Common.Interfaces.Licensing
{
    public enum CustomLicensingType
    {
        /// <summary>
        /// Zero, the value an unassigned field of this type holds.
        /// </summary>
        Unknown = 0,
        ZeroLicenseType,
    }
}
