using System.Drawing;
using System.Collections.Generic;

namespace VideoOS.Platform.Search
{
    /// <summary>
    /// Contains a named category with <see cref="SearchAttribute"/>s that a plugin can use to describe a search definition.
    /// An instance of this class is used by a search provider plugin to define a group of
    /// <see cref="VideoOS.Platform.Search.SearchAttribute"/>s that can be used when searching.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Example for building a category and return it in the <see cref="SearchProviderPlugin.SearchAttributeCategory"/>:
    /// </para>
    /// <code lang="C#"><![CDATA[
    /// using System.Collections.Generic;
    /// using VideoOS.Platform.Search;
    /// 
    /// public class SamplePlugin : SearchProviderPlugin
    /// {
    ///     public override SearchAttributeCategory SearchAttributeCategory => new SearchAttributeCategory
    ///         {
    ///             Name = SearchPluginConstants.SearchAttributes.SampleCategoryName,
    ///             Attributes = new List<SearchAttribute>
    ///                 {
    ///                     new AnimalTypeSearchAttribute(),
    ///                     new AgeFilterSearchAttribute()
    ///                 }
    ///         };
    ///     
    /// ...restOfClass...
    /// }
    /// ]]></code>
    /// </remarks>
    public sealed class SearchAttributeCategory
    {

        /// <summary>
        /// Name of the category.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Icon for the category.
        /// </summary>
        public Icon Icon { get; set; }

        /// <summary>
        /// An <see cref="IEnumerable{SearchAttribute}"/> with the attributes to use.
        /// </summary>
        public IEnumerable<SearchAttribute> Attributes { get; set; }
    }
}
