/*
 * Turns language names into CultureInfo objects once, in the constructor, and exposes the cultures
 * along with each ArgumentException from a name that could not become a culture. When
 * throwOnUnsupported is true, the first bad name ends construction instead of being recorded.
 */
using System.Globalization;

namespace VideoOS.Installer.UI.Framework.Globalization
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    internal class CultureProvider : ICultureProvider
    {
        private readonly List<Exception> _exceptions = new List<Exception>();

        private IEnumerable<CultureInfo> _supportedCultures;

        public CultureProvider(IEnumerable<string> languages, bool throwOnUnsupported)
        {
            if (languages == null)
            {
                throw new ArgumentNullException("languages");
            }

            // The exception list already exists here because field initializers run before the
            // constructor body, and CreateCultures fills that list.
            this._supportedCultures = CreateCultures(languages, throwOnUnsupported, this._exceptions);
        }

        public IEnumerable<Exception> Exceptions => this._exceptions;

        public IEnumerable<CultureInfo> SupportedCultures => this._supportedCultures;

        private static CultureInfo[] CreateCultures(IEnumerable<string> languages, bool throwOnUnsupported, List<Exception> exceptions)
        {
            var cultures = new List<CultureInfo>();
            foreach (var language in languages)
            {
                try
                {
                    // Try-catch per culture to allow all values causing exceptions to be captured
                    cultures.Add(new CultureInfo(language));
                }
                catch (ArgumentException ae)
                {
                    if (throwOnUnsupported)
                    {
                        throw;
                    }

                    // In lenient mode the loop goes on, so a valid name, a bad one and another
                    // valid one give two cultures and one recorded exception.
                    exceptions.Add(ae);
                }
            }

            return cultures.ToArray();
        }
    }
}
