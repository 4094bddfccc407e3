namespace VideoOS.Platform.SDK.UI.LoginDialog
{
    /// <summary>
    /// Unknown is 0, so it is the default value; the later members count up from it and their order
    /// fixes their values.
    /// </summary>
    internal enum AuthenticationType
    {
        /// <summary>
        ///  Unknown type
        /// </summary>
        Unknown = 0,
        /// <summary>
        ///  Windows current user based authentication type
        /// </summary>
        WindowsDefault,
        /// <summary>
        ///  Windows different user based authentication type
        /// </summary>
        Windows,
        /// <summary>
        ///  Simple user password authentication type
        /// </summary>
        Simple,
        ///<summary>
        ///  Online service authentication type
        ///</summary>
        ExternalProvider
    }

    internal delegate DialogLoginResult LoginCallback(ConnectionInfo connectionInfo);

    internal enum DialogLoginControls
    {
        /// <summary>
        /// None gets 0 implicitly, and the other controls are numbered 1 to 3 explicitly.
        /// </summary>
        None,
        ServerAddress = 1,
        UserName = 2,
        Password = 3
    }
}
