// ReSharper disable once CheckNamespace
namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Collection of MetadataObjectDefinition
    /// </summary>
    public class MetadataObjectDefinitionCollection : VmoObjectGuidBasedCollection<MetadataObjectDefinition>
    {
        /// <summary>
        /// Wrapping loadObjectDefinitions.Invoke turns the typed LoadMethod into the delegate form
        /// the base constructor takes; passing null for the loader makes construction throw.
        /// </summary>
        internal MetadataObjectDefinitionCollection(VmoCollection<MetadataObjectDefinition>.LoadMethod loadObjectDefinitions,
            VmoObject parent, bool isInitialized)
            : base(loadObjectDefinitions.Invoke, parent, isInitialized)
        {
        }
    }
}
