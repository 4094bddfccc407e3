namespace VideoOS.Common.Interfaces.Licensing
{
    public enum HardwareWhitelistStatus
    {
        /// <summary>
        /// Zero, so hardware never checked reads as NotSet rather than either answer.
        /// </summary>
        NotSet = 0,
        Whitelisted,
        NotWhitelisted
    }
}
