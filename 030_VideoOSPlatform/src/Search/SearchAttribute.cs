using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.Search
{
    /// <summary>
    /// Used for defining an attribute in an instance of <see cref="SearchAttributeCategory"/>, which is exposed by an implementation of <see cref="SearchProviderPlugin.SearchAttributeCategory"/>.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix",
        Justification = "Discussed many times, and 'attribute' was the best name for what we're modelling.")]
    public class SearchAttribute
    {
        /// <summary>
        /// Name identifying the <see cref="SearchAttribute"/>.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Description of the <see cref="SearchAttribute"/>.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Create edit control to show in <see cref="SearchDefinition"/>.
        /// Override this function to provide a custom edit control.
        /// </summary>
        /// <returns></returns>
        public virtual SearchAttributeEditControl CreateEditControl()
        {
            // Returning null means the attribute supplies no edit control of its own; derived
            // attributes override this to return one.
            return null;
        }
    }
}
