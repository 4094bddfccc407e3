namespace VideoOS.Installer.Bootstrapper.Log
{
     
    /// <summary>
    /// Static class to hold log texts used in more than one place
    /// </summary>
    static class LogStrings
    {
        /// <summary>
        /// Main writes this same text as a literal when preparation fails.
        /// </summary>
        public const string PreparationFailed = "Preparation phase failed.";
    }
}
