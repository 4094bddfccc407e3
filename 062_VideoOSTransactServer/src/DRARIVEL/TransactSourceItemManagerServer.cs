/*
 * Builds the server-side translation dictionary for transact source items by reading the localized
 * display name under the requested UI culture and then restoring the thread's previous UI culture.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using VideoOS.Platform.Transact;
using VideoOS.Transact.Common;
using VideoOS.Transact.Common.Licensing;
using VideoOS.Transact.Server.Resources;

namespace VideoOS.Transact.Server.DRARIVEL
{
    /// <summary>
    /// Implements the transact source item manager for the server side.
    /// </summary>
    public class TransactSourceItemManagerServer : TransactSourceItemManager
    {
        public TransactSourceItemManagerServer(LicenseManager licenseManager)
            : base(licenseManager)
        {
        }

        public override Dictionary<string, string> GetTranslationDictionary(CultureInfo culture)
        {
            var preserveCulture = Thread.CurrentThread.CurrentUICulture;
            Thread.CurrentThread.CurrentUICulture = culture;

            // The key is the transact source kind Guid in its hyphenated text form, upper-cased
            // with invariant rules so it does not depend on the culture that was just set.
            var result = new Dictionary<string, string>
            {
                [TransactKind.TransactSource.ToString().ToUpperInvariant()] = Strings.SourceItemNodeMultipleName
            };

            Thread.CurrentThread.CurrentUICulture = preserveCulture;
            return result;
        }
    }
}
