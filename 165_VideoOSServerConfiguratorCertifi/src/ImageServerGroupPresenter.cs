using System;
using System.Globalization;
using VideoOS.ServerConfigurator.CertificateRegistration;

namespace VideoOS.ServerConfigurator.CertificateConfigurator.Presenters
{
    /// <summary>
    /// This class is Certificate Presenter
    /// </summary>
    [Serializable]
    public class ImageServerGroupPresenter : IPresenter
    {
        /// <summary>
        /// The field is typed as the concrete implementer rather than IPresenter, so it is part of
        /// this [Serializable] type's serialized state. That is why the implementer class must also
        /// stay [Serializable].
        /// </summary>
        private readonly ImageServerGroupPresenterImplementer _implementer;

        /// <summary>
        /// A single implementer is built per presenter. Because the field is readonly, it cannot be
        /// swapped after construction.
        /// </summary>
        public ImageServerGroupPresenter()
        {
            // This binds the presenter to the ImageServerGroupResource resources held by the
            // implementer.
            _implementer = new ImageServerGroupPresenterImplementer();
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
            // All three arguments go through untouched, so the bracket fallback for a missing key
            // comes from the implementer.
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
            // The result may be the bracketed key when neither the requested culture nor any
            // parent culture has the resource.
            return _implementer.LocalizedString(key, uiCulture);
        }
        
    }

    /// <summary>
    /// This class is Certificate Presenter
    /// </summary>
    [Serializable]
    public class ImageServerGroupPresenterImplementer : IPresenter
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
            // GetString searches the requested culture, then its parent cultures, then the neutral
            // resources, and yields null only when all of them lack the key. A null key throws
            // before any fallback is reached.
            var result = ImageServerGroupResource.ResourceManager.GetString(key, uiCulture);
            // FormattableString.Invariant builds the fallback with the invariant culture, so it
            // does not depend on the thread culture. For key "Port" the result is "[Port]". The
            // text matches the other groups' plain interpolation, which gives the same result
            // because the only argument is a string.
            return result != null ? string.Format(uiCulture, result, args) : FormattableString.Invariant($"[{key}]");
        }


        /// <summary>
        /// Localize the given key with given Culture info
        /// </summary>
        /// <param name="key">Correct string key</param>
        /// <param name="uiCulture">The culture for which the resource is to be localized. For example, if the locale is fr-FR, and parentResourceCulture is neutral, the resource manager will search in the following order: Resources.fr-FR.dll, Resources.fr.dll, Resources.dll. If uiCulture is null, the resource manager tries to obtain information about the culture from CultureInfo.CurrentUICulture.</param>
        /// <returns>The value of the resource localized for the specified culture.</returns>
        public string LocalizedString(string key, CultureInfo uiCulture)
        {
            // This is the same lookup against ImageServerGroupResource as the formattable variant.
            // Both methods share one resource set and one fallback.
            var result = ImageServerGroupResource.ResourceManager.GetString(key, uiCulture);
            // A missing resource never yields null here. The key in brackets is shown instead, so
            // gaps in translation remain visible on screen.
            return result ?? FormattableString.Invariant($"[{key}]");
        }
    }
}
