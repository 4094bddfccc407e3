/*
 * Holds the default request culture, en-US, and the fixed list of cultures the application
 * declares as supported.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.AspNetCore.Localization;

namespace VideoOS.IdentityServer.Localization
{
    internal static class LocalizationContants
    {
        public static readonly RequestCulture DefaultCulture = new RequestCulture("en-US");

        /// <summary>
        /// The list is built once, on first use of the class, by turning each of the 31 names into
        /// a CultureInfo; an unknown name would throw during type initialization.
        /// </summary>
        public static readonly IList<CultureInfo> SupportedCultures =
            new[] {
                "en-US",
                "ar-SA",
                "hr-HR",
                "cs-CZ",
                "nl-NL",
                "fi-FI",
                "he-IL",
                "hi-IN",
                "hu-HU",
                "is-IS",
                "nb-no",
                "pl-PL",
                "sr-Latn-RS",
                "sk-SK",
                "sv-SE",
                "th-TH",
                "tr-TR",
                "bg-BG",
                "zh-CN",
                "zh-TW",
                "da-DK",
                "fr-FR",
                "de-DE",
                "it-IT",
                "ja-JP",
                "ko-KR",
                "pt-BR",
                "ru-RU",
                "es-ES",
                "fa-IR",
                "uk-UA"
            }.Select(el => new CultureInfo(el)).ToList();
    }
}
