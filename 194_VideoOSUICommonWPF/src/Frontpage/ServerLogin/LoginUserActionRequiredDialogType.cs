namespace VideoOS.UI.Common.WPF.Frontpage.ServerLogin;

/// <summary>
/// Defines the state when <see cref="ViewModel.ContinueDialogIsOpen"/>is true
/// </summary>
public enum LoginUserActionRequiredDialogType
{
    /// <summary>
    /// Initial state securityLevel=middle or high level with explicitApplyToAllServers=false 
    /// </summary>
    AllowUnsecureConnection,

    /// <summary>
    /// Initial state securityLevel=middle or high level with explicitApplyToAllServers=true
    /// </summary>
    AllowUnsecureConnectionExplicitApplyToAllServersInfo,

    /// <summary>
    /// Intermediate state after entering a login password
    /// </summary>
    ContinueToServer,

    /// <summary>
    /// This status indicates that the initiated user needs to change their password before continuing.
    /// </summary>
    PasswordChangeRequired,

    /// <summary>
    /// This status indicates that the default user's password needs to be changed. The Authorizing user needs to wait until that the user complete the changing.
    /// </summary>
    PasswordChangeRequiredForAuthorizingUser
}
