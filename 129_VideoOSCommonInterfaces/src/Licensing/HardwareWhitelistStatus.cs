namespace VideoOS.Common.Interfaces.Licensing
{
    public enum HardwareWhitelistStatus
    {
        /// <summary>
        /// Zero, so hardware never checked reads as NotSet rather than either answer.
        /// </summary>
        NotSet = 0,
        Whitelisted,
        NotWhitelisted,
        // Values the licence and connection code of the common integration (064) uses; appended so
        // that the numbers above stay.
        NotChecked,
        WhitelistMatch,
        WhitelistNotMatch,
    }
}
