namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// Options tab. The order in the enum is important to match visuals.
    /// </summary>
    public enum OptionTab 
    { 
        /// <summary>Options dialog General tab</summary>
        General = 0, 
        /// <summary>Options dialog Server Logs tab</summary>
        ServerLogs = 1, 
        /// <summary>Options dialog Mail Server tab</summary>
        MailServer = 2, 
        /// <summary>Options dialog AVI Generation tab</summary>
        AviGeneration = 3,
        /// <summary>Options dialog Network tab</summary>
        Network = 4,
        /// <summary>Options dialog Bookmark tab</summary>
        Bookmark = 5,
        /// <summary>Options dialog Sites tab</summary>
        Sites = 6,
        /// <summary>Options dialog EvidenceLock tab</summary>
        EvidenceLock = 7,
        /// <summary>Options dialog Audio Messages tab</summary>
        AudioMessages = 8,
        /// <summary>Options dialog External Identity Provider tab.</summary>
        ExternalIdp = 9,
    }
}
