namespace VideoOS.Common.Integration {
    /// <summary>
    /// LogIn request authentication type
    /// </summary>
    [System.CLSCompliant(true)]
    public enum AuthenticationType {
        /// <summary>
        /// Unknown. Used as initial value if no authentication type is read from configuration. Configuration items read and saved before version 2.0 are default users.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Use the domain authentication as seen from the Management Server.
        /// Windows users claims are added to the requests. The scheme for the claim depands on the WCF binding mode.
        /// In Basic mode the claim is a single string value replacing "\" with "@". The Management Server will map the claim to the UserName column in the Windows DRARIVEL-database table.
        /// In Windows mode the claim is a windows SID (security id). The Management Server try to evaluate the claims as a SID followed by mapping to the Sid column in the Windows DRARIVEL-database table.
        /// </summary>
        WindowsDefault = 1,

        /// <summary>
        /// Same as WindowsDefault
        /// </summary>
        Windows = 2,

        /// <summary>
        /// The claims are the actual user name and password.
        /// </summary>
        Basic = 3
    }
}
