using System;
using System.Globalization;
using VideoOS.ServerConfigurator.CertificateRegistration;

namespace VideoOS.ServerConfigurator.CertificateConfigurator.Presenters
{
    /// <summary>
    /// This class is responsible for Localizing Certificate Presenter
    /// </summary>
    public class EventServerGroupPresenter : IPresenter
    {
        /// <summary>
        /// Every call on this class is passed straight to this implementer, so lookup and fallback
        /// behaviour live only in EventServerGroupPresenterImplementer.
        /// </summary>
        readonly IPresenter _implementer;

        /// <summary>
        /// The implementer is created once per presenter and never replaced, because the field is
        /// readonly.
        /// </summary>
        public EventServerGroupPresenter()
        {
            // This is the only place that decides which implementer is used. Changing this line
            // changes the resource set for every caller of this presenter.
            _implementer = new EventServerGroupPresenterImplementer();
        }

        /// <summary>
        /// Localize given Formattable key with given Culture info
        /// </summary>
        /// <param name="key">Correct Formattable key in string</param>
        /// <param name="uiCulture">The culture for which the resource is to be localized. For example, if the locale is fr-FR, and parentResourceCulture is neutral, the resource manager will search in the following order: Resources.fr-FR.dll, Resources.fr.dll, Resources.dll. If uiCulture is null, the resource manager tries to obtain information about the culture from CultureInfo.CurrentUICulture.</param>
        /// <param name="args">Object array that contains zero or more objects to format.</param>
        /// <returns>The value of a resource localized for the specified culture, or for the culture of the System.Globalization.CultureInfo.CurrentUICulture.</returns>
        public string LocalizedFormattableString(string key, CultureInfo uiCulture, params object[] args)
        {
            // The key, culture and argument array are handed on unchanged. Any null or missing key
            // is handled by the implementer, not here.
            return _implementer.LocalizedFormattableString(key, uiCulture, args);
        }


        /// <summary>
        /// Localize the given key with given Culture info
        /// </summary>
        /// <param name="key">Correct string key</param>
        /// <param name="uiCulture">The culture for which the resource is to be localized. For example, if the locale is fr-FR, and parentResourceCulture is neutral, the resource manager will search in the following order: Resources.fr-FR.dll, Resources.fr.dll, Resources.dll. If uiCulture is null, the resource manager tries to obtain information about the culture from CultureInfo.CurrentUICulture.</param>
        /// <returns>The value of the resource localized for the specified culture.</returns>
        public string LocalizedString(string key, CultureInfo uiCulture)
        {
            // The result is whatever the implementer returns, including the bracketed key when no
            // resource is found.
            return _implementer.LocalizedString(key, uiCulture);
        }
        
    }

    /// <summary>
    /// This class is responsible for Localizing Certificate Presenter
    /// </summary>
    public class EventServerGroupPresenterImplementer : IPresenter
    {
        /// <summary>
        /// Localize the given key with given Culture info
        /// </summary>
        /// <param name="key">Correct string key</param>
        /// <param name="uiCulture">The culture for which the resource is to be localized. For example, if the locale is fr-FR, and parentResourceCulture is neutral, the resource manager will search in the following order: Resources.fr-FR.dll, Resources.fr.dll, Resources.dll. If uiCulture is null, the resource manager tries to obtain information about the culture from CultureInfo.CurrentUICulture.</param>
        /// <returns>The value of the resource localized for the specified culture.</returns>
        public string LocalizedString(string key, CultureInfo uiCulture)
        {
            // ResourceManager.GetString falls back from the given culture through its parents to
            // the neutral resources. It returns null only when no culture in that chain holds the
            // key, and it throws ArgumentNullException when key is null.
            var result = EventServerGroupResource.ResourceManager.GetString(key, uiCulture);
            // A missing translation shows as the key in brackets rather than null or an empty
            // string. For example, a missing key "Title" displays as "[Title]", so untranslated
            // text stays visible in the UI instead of blank. Callers can rely on a non-null result
            // for any non-null key.
            return result ?? $"[{key}]";
        }

        /// <summary>
        /// Localize given Formattable key with given Culture info
        /// </summary>
        /// <param name="key">Correct Formattable key in string</param>
        /// <param name="uiCulture">The culture for which the resource is to be localized. For example, if the locale is fr-FR, and parentResourceCulture is neutral, the resource manager will search in the following order: Resources.fr-FR.dll, Resources.fr.dll, Resources.dll. If uiCulture is null, the resource manager tries to obtain information about the culture from CultureInfo.CurrentUICulture.</param>
        /// <param name="args">Object array that contains zero or more objects to format.</param>
        /// <returns>The value of a resource localized for the specified culture, or for the culture of the System.Globalization.CultureInfo.CurrentUICulture.</returns>
        public string LocalizedFormattableString(string key, CultureInfo uiCulture, params object[] args)
        {
            // This uses the same lookup as LocalizedString. When arguments are given, the
            // placeholders in the stored resource string are filled in with them.
            var result = EventServerGroupResource.ResourceManager.GetString(key, uiCulture);
            if (result != null && args != null && args.Length > 0)
                result = string.Format(uiCulture, result, args);
            // The fallback is the same bracketed key as LocalizedString, so both methods give
            // identical output for a missing key.
            return result ?? $"[{key}]";
        }
    }
}
