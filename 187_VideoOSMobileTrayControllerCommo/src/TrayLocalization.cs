/*
 * Chooses a help-link language. A link with a {0} placeholder is filled with the process-wide
 * default UI culture when that culture is in the supported list, and with en-US otherwise; other
 * links pass through unchanged.
 */
using System.Collections.Generic;
using System.Globalization;

namespace VideoOS.Mobile.TrayController.Common
{
    public class TrayLocalization
    {
        private const string LanguagePlaceHolder = @"{0}";
        private const string DefaultHelpLanguage = @"en-US";

        public static string LocalizedHelpLink(string resourceLink, ICollection<string> supportedLanguages)
        {
            string link = resourceLink;

            if (link.Contains(LanguagePlaceHolder) )
            {
                // A null list is treated as empty, which yields en-US; with the default UI culture
                // de-DE and de-DE in the list, the result is de-DE.
                ICollection<string> languages = supportedLanguages ?? new List<string>();
                string language = CultureInfo.DefaultThreadCurrentUICulture != null &&
                                  languages.Contains(CultureInfo.DefaultThreadCurrentUICulture.Name)
                    ? CultureInfo.DefaultThreadCurrentUICulture.Name
                    : DefaultHelpLanguage;

                link = string.Format(resourceLink, language);
            }
            return link;
        }
    }
}
