using System.Globalization;

namespace VideoOS.Installer.UI.Framework.Globalization
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Converts a collection of cultures to have unique langauges i.e. no variants
    /// </summary>
    internal class RegionFreeCultures : ICultureProvider
    {
        // Used to convert a culture to region/country free version
        private readonly ICultureProvider _supportedCultureProvider;

        private IEnumerable<CultureInfo> _supportedCultures;

        /// <summary>
        /// Create a new converter: culture -> language only culture
        /// </summary>
        /// <param name="supportedCultureProvider">An instance that can provide the actual cultures to convert to region free</param>
        public RegionFreeCultures(ICultureProvider supportedCultureProvider)
        {
            this._supportedCultureProvider = supportedCultureProvider ?? throw new ArgumentNullException("supportedCultureProvider");
        }

        public IEnumerable<CultureInfo> SupportedCultures
        {
            get
            {
                // Built on first read and cached. Later changes in the wrapped provider are not
                // reflected.
                return this._supportedCultures ?? (this._supportedCultures = GetRegionFreeCultures(this._supportedCultureProvider.SupportedCultures));
            }
        }

        /// <summary>
        /// Gets the errors that occured during construction of this instance
        /// </summary>
        public IEnumerable<Exception> Exceptions => this._supportedCultureProvider.Exceptions;

        private static CultureInfo[] GetRegionFreeCultures(IEnumerable<CultureInfo> supportedCultures)
        {
            // Groups by language, e.g. en-US and en-GB form one group of two, while de-DE alone
            // forms a group of one. Groups come out in first-occurrence order.
            return supportedCultures
            .GroupBy(ci => ci.TwoLetterISOLanguageName) // Group all culture info's with the same 2-letter ISO lang name
            .SelectMany(g =>
            {
                // For each culture info: Remember singleton culture infos that mustn't be changed as they participate in language switch
                if (g.Count() <= 1)
                {
                    IEnumerable<CultureInfo> gs = new[] { new RegionFreeDisplayCultureInfo(g.First()) };
                    return gs;
                }

                // Map culture infos from group with more than 1 culture info to the title case culture info
                // This info shows all info in Title case
                return g.Select(ci => new TitleCaseDisplayCultureInfo(ci));
            })
            .ToArray();
        }

        // Display language/region info in title-case
        // For example the problem is the following info Language "English (United States)" --> "English (United States)" or "English (áéíóú)" --> "English (Áéíóú)"
        private class TitleCaseDisplayCultureInfo : CultureInfo
        {
            public TitleCaseDisplayCultureInfo(string name)
                : base(name)
            {
            }

            public TitleCaseDisplayCultureInfo(CultureInfo baseInfo)
                : base(baseInfo.Name)
            {
            }

            /// <summary>
            /// Casing follows this culture's own TextInfo rules.
            /// </summary>
            public override string NativeName => this.TextInfo.ToTitleCase(base.NativeName);
        }

        /// <summary>
        /// This class provides an alternative DisplayName without country info
        /// It cannot be modified as it participates in language switching and is compared to the application's current culture
        /// </summary>
        private class RegionFreeDisplayCultureInfo : CultureInfo
        {
            private readonly TitleCaseDisplayCultureInfo _displayCulture;

            public RegionFreeDisplayCultureInfo(CultureInfo baseInfo)
                : base(baseInfo.Name)
            {
                // Built from the two-letter name, e.g. "fr" for fr-CA, so the display names drop
                // the region.
                this._displayCulture = new TitleCaseDisplayCultureInfo(baseInfo.TwoLetterISOLanguageName);
            }

            /// <summary>
            /// The field is null until this constructor body runs. Reads made before that return
            /// null, not the base value.
            /// </summary>
            public override string EnglishName => this._displayCulture?.EnglishName;

            public override string DisplayName => this._displayCulture?.DisplayName;

            public override string NativeName => this._displayCulture?.NativeName;
        }
    }
}
