using VideoOS.Common.Integration;
using VideoOS.IdentityServer.Common;

namespace VideoOS.Administration.WpfControls.LicenseActivationDialog;

/// <summary>
/// Backs the license activation dialog: credential checks, saving, password removal and the two
/// browser links.
/// </summary>
public interface ILicenseActivationModel
{
    /// <summary>
    /// Acts to provide the username and password relative to the create user link opened.
    /// </summary>
    /// <param name="userName">The username</param>
    /// <param name="password">The password</param>
    void ActivateLicense(string userName, string password);

    /// <summary>
    /// Attempt to validate and save the username and password depending on if automatic activation is checked.
    /// </summary>
    /// <param name="userName"></param>
    /// <param name="password"></param>
    /// <param name="automaticActivation"></param>
    /// <returns></returns>
    bool ValidateAndSave(string userName, string password, bool automaticActivation);

    /// <summary>
    /// Attempt to delete the password.
    /// </summary>
    /// <returns>True if successful</returns>
    bool DeletePassword();

    /// <summary>
    /// Open the calbevia privacy statement.
    /// </summary>
    void OpenPrivacyStatement();

    /// <summary>
    /// Open the calbevia website page for creating a login username and password.
    /// </summary>
    void OpenCreateUserLink();
}
