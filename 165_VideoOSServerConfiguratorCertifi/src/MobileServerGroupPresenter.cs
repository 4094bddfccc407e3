using System;
using System.Globalization;
using VideoOS.ServerConfigurator.CertificateRegistration;

namespace VideoOS.ServerConfigurator.CertificateConfigurator.Presenters
{
    /// <summary>
    /// This class is responsible for Localizing Certificate Presenter
    /// </summary>
    public class MobileServerGroupPresenter : IPresenter
    {
        /// <summary>
        /// The field is held as the concrete implementer type and set once in the constructor. It
        /// is never reassigned.
        /// </summary>
        readonly MobileServerGroupPresenterImplementer _implementer;

        /// <summary>
        /// Each presenter gets its own implementer, but the implementer keeps no state. All
        /// instances read the same MobileServerGroupResource data.
        /// </summary>
        public MobileServerGroupPresenter()
        {
            // This line alone selects the mobile group's resources for this presenter.
            _implementer = new MobileServerGroupPresenterImplementer();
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
            // Arguments pass through unchanged, and the implementer decides the fallback text for
            // missing keys.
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
            // A bracketed key comes back when no culture in the fallback chain holds the resource.
            return _implementer.LocalizedString(key, uiCulture);
        }
        
    }

    /// <summary>
    /// This class is responsible for Localizing Certificate Presenter
    /// </summary>
    public class MobileServerGroupPresenterImplementer :  IPresenter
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
            // The lookup falls back from the given culture to its parents and the neutral
            // resources. A null uiCulture means CultureInfo.CurrentUICulture, and a null key
            // throws ArgumentNullException.
            var result = MobileServerGroupResource.ResourceManager.GetString(key, uiCulture);
            // The resource text is formatted with args. When the key is missing everywhere, the
            // result is the key in brackets, such as "[Title]", never null.
            return result != null ? string.Format(uiCulture, result, args) : $"[{key}]";
        }


        /// <summary>
        /// Localize the given key with given Culture info
        /// </summary>
        /// <param name="key">Correct string key</param>
        /// <param name="uiCulture">The culture for which the resource is to be localized. For example, if the locale is fr-FR, and parentResourceCulture is neutral, the resource manager will search in the following order: Resources.fr-FR.dll, Resources.fr.dll, Resources.dll. If uiCulture is null, the resource manager tries to obtain information about the culture from CultureInfo.CurrentUICulture.</param>
        /// <returns>The value of the resource localized for the specified culture.</returns>
        public string LocalizedString(string key, CultureInfo uiCulture)
        {
            // This uses the same resource set and lookup rules as LocalizedFormattableString
            // above.
            var result = MobileServerGroupResource.ResourceManager.GetString(key, uiCulture);
            // The bracketed key keeps a missing translation readable in the UI instead of leaving
            // the field blank.
            return result ?? $"[{key}]";
        }
    }
}
