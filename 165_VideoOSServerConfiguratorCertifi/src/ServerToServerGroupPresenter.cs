using System;
using System.Globalization;
using VideoOS.ServerConfigurator.CertificateRegistration;

namespace VideoOS.ServerConfigurator.CertificateConfigurator.Presenters
{
    /// <summary>
    /// This class is Certificate Presenter
    /// </summary>
    [Serializable]
    public class ServerToServerGroupPresenter : IPresenter
    {
        /// <summary>
        /// Localize given Formattable key with given Culture info
        /// </summary>
        /// <param name="key">Correct Formattable key in string</param>
        /// <param name="uiCulture">The culture for which the resource is to be localized. For example, if the locale is fr-FR, and parentResourceCulture is neutral, the resource manager will search in the following order: Resources.fr-FR.dll, Resources.fr.dll, Resources.dll. If uiCulture is null, the resource manager tries to obtain information about the culture from CultureInfo.CurrentUICulture.</param>
        /// <param name="args">Object array that contains zero or more objects to format.</param>
        /// <returns>The value of a resource localized for the specified culture, or for the culture of the System.Globalization.CultureInfo.CurrentUICulture.</returns>
        public string LocalizedFormattableString(string key, CultureInfo uiCulture, params object[] args)
        {
            // Unlike the other groups, this class looks up resources itself, with no separate
            // implementer. A null key throws ArgumentNullException from GetString.
            var result = ServerToServerGroupResource.ResourceManager.GetString(key, uiCulture);
            // Text found in the culture chain is formatted with any given args. When no culture holds the
            // key, the key is shown in brackets, such as "[Title]", so the result is never null
            // for a valid key.
            if (result != null && args != null && args.Length > 0)
                return string.Format(uiCulture, result, args);
            return result ?? $"[{key}]";
        }


        /// <summary>
        /// Localize the given key with given Culture info
        /// </summary>
        /// <param name="key">Correct string key</param>
        /// <param name="uiCulture">The culture for which the resource is to be localized. For example, if the locale is fr-FR, and parentResourceCulture is neutral, the resource manager will search in the following order: Resources.fr-FR.dll, Resources.fr.dll, Resources.dll. If uiCulture is null, the resource manager tries to obtain information about the culture from CultureInfo.CurrentUICulture.</param>
        /// <returns>The value of the resource localized for the specified culture.</returns>
        public string LocalizedString(string key, CultureInfo uiCulture)
        {
            // This uses the same ServerToServerGroupResource lookup and culture fallback as
            // LocalizedFormattableString.
            var result = ServerToServerGroupResource.ResourceManager.GetString(key, uiCulture);
            // The fallback matches the other groups, so a missing server-to-server text appears as
            // its key in brackets.
            return result ?? $"[{key}]";
        }
    }
}
