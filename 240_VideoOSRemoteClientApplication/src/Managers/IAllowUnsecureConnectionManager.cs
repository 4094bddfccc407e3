using VideoOS.RemoteClient.Application.Controllers.Theme;

namespace VideoOS.RemoteClient.Application.Managers
{
    /// <summary>
    /// Holds the user's answer to whether a login may use an unsecure connection; the login manager and the
    /// server command controller ask it for each server they log in to.
    /// </summary>
    public interface IAllowUnsecureConnectionManager
    {
        bool RememberUserChoice { get; set; }

        bool DetermineUserAllowsUnsecureConnection();

        bool DetermineUserAllowsUnsecureConnection(bool askUser, ThemeType dialogTheme);
    }
}
