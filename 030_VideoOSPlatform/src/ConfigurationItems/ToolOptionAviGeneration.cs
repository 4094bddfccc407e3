/*
 * Wraps a configuration item whose one exposed setting, Compressor, is read from and written to
 * the inherited Wrapper as a plain string.
 */
namespace VideoOS.Platform.ConfigurationItems
{
    using System.Diagnostics.CodeAnalysis;

    using VideoOS.ConfigurationApi.ClientService;

    [ExcludeFromCodeCoverage]
    public class ToolOptionAviGeneration : IConfigurationItem
    {
        public ToolOptionAviGeneration(ServerId serverId, ConfigurationItem toolOptionAviGeneration) : base(serverId, toolOptionAviGeneration)
        {
        }


        public ToolOptionAviGeneration(ServerId serverId, string path) : base(serverId, path)
        {
        }


        public ToolOptionAviGeneration(FQID fqid) : base(fqid)
        {
        }
        #region Properties
        /// <summary>
        /// Gets and sets the "Compressor" parameter
        /// </summary>		
        public string Compressor
        {
            get { return Wrapper.GetPropertyValue("Compressor"); }
            // Each write stores the value and then sets Wrapper.IsDirty, so the item is marked as
            // changed; no check of the compressor name happens here.
            set { Wrapper.SetPropertyValue("Compressor", value); Wrapper.IsDirty = true; }
        }
        #endregion
    }
}
