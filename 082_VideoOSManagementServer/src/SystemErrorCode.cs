namespace VideoOS.Management.Server
{
    /// <summary>
    /// Error codes that the system procedures raise and the server maps to its exceptions. These codes stand
    /// nowhere in the tree: 66116 on, the next numbers after the codes of the tree, are this build's own values.
    /// </summary>
    internal enum SystemErrorCode
    {
        SystemSettingDoesNotExist = 66116,
        AutomaticActivationUserCredentialsMissing = 66117,
        ViewNotFound = 66118,
        RemoveNonExistingView = 66119,
        CustomPropertyNotFound = 66120,
    }

    /// <summary>
    /// The message parameters of the system exceptions, numbered from 0 as the server's exceptions number them.
    /// </summary>
    internal enum SystemMessages
    {
        Name = 0,
    }
}
