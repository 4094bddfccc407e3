using System;

namespace VideoOS.Platform.Search
{
    /// <summary>
    /// Base class for a search provider plugin.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This class is the base class in the search provider API, and it is used for implementing a search provider that can be used by the search plugin controller in the Management Client and Smart Client.
    /// </para>
    /// </remarks>
    public abstract class SearchProviderPlugin
    {
        /// <summary>
        /// ID of the plugin
        /// </summary>
        public abstract Guid Id { get; }

        /// <summary>
        /// Returns the name of the plugin.
        /// </summary>
        /// <returns>Name of the search plugin.</returns>
        public abstract string Name { get; }

        /// <summary>
        /// <see cref="VideoOS.Platform.Search.SearchAttributeCategory"/> exposed by the search provider.
        /// The category contains the attributes that the search provider wants to expose in a search definition.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Example for building a category and return it in the <see cref="SearchAttributeCategory"/>:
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
        public abstract SearchAttributeCategory SearchAttributeCategory { get; }

        /// <summary>
        /// Create a new <see cref="SearchDefinition"/> instance.
        /// </summary>
        /// <returns></returns>
        public abstract SearchDefinition CreateSearchDefinition();

        /// <summary>
        /// The method call Init() will be called after the construction of the 
        /// class SearchProviderPlugin. This method should be used to build various
        /// object instances.
        /// </summary>
        public virtual void Init()
        {}

        /// <summary>
        /// The method call Close() will be called when the SearchProviderPlugin
        /// is closed and all resources should be deallocated. This method should be used 
        /// to do the close/resource deallocation needed.
        /// </summary>
        public virtual void Close()
        {}
    }
}
