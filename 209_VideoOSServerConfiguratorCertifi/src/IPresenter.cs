using System.Globalization;

namespace VideoOS.ServerConfigurator.CertificateRegistration
{
    /// <summary>
    /// Interface for getting localized strings based on specific language when used by the installer.
    /// </summary>
    public interface IPresenter
    {
        /// <summary>
        /// Returns the text for the key in the given UI culture.
        /// </summary>
        string LocalizedString(string key, CultureInfo uiCulture);

        /// <summary>
        /// Same as LocalizedString, with args inserted into the localized format string.
        /// </summary>
        string LocalizedFormattableString(string key, CultureInfo uiCulture, params object[] args);
    }
}
