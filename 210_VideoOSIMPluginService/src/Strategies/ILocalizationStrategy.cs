using VideoOS.IM.Plugin.Service.Properties;

namespace VideoOS.IM.Plugin.Service.Strategies
{
    /// <summary>
    /// Defines a stategy for retrieving the translation based on the current locale settings.
    /// </summary>
    // ReSharper disable once ClassNeverInstantiated.Global
    public interface ILocalizationStrategy
    {
        /// <summary>
        /// Retrieves the translation associated with the key based on the locale of <c>CultureInfo.CurrentCulture</c>.
        /// </summary>
        /// <param name="localizationKey">Key of the resource to search for.</param>
        /// <returns>If found a string representation of the resource, otherwise string.Empty</returns>
        [NotNull]
        string GetLocalizedResource([NotNull] string localizationKey);
    }
}
