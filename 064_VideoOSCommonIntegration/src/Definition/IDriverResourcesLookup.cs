using System.Globalization;

namespace VideoOS.Common.Integration.Definition
{
    /// <summary>
    /// Looks up the localized text of a driver definition's display name by its reference id; the
    /// program that has the drivers' resources sets it on <see cref="DefinitionUtility.DriverResourcesLookup"/>.
    /// </summary>
    public interface IDriverResourcesLookup
    {
        /// <summary>
        /// The display name of the reference id in the culture, or an empty string where none is found.
        /// </summary>
        string GetDisplayNameByGuid(string displayNameReferenceId, CultureInfo culture);
    }
}
