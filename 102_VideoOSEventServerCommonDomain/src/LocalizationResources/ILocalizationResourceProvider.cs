/*
 * Supplies localized text, either as a whole ResourceSet for a culture or as a single named
 * string.
 */
using System.Globalization;
using System.Resources;

namespace VideoOS.EventServer.Common.Domain.LocalizationResources
{
    public interface ILocalizationResourceProvider
    {
        ResourceSet GetResourceSet(CultureInfo culture, bool createIfNotExists, bool tryParents);

        string GetString(string name, CultureInfo culture);
    }
}
