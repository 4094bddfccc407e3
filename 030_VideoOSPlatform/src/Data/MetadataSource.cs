using System.Collections.Generic;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// MetadataSource is an adapter for metadata. It makes it possible for a external VideoOS client plug-in to get information about a metadata device.
    /// </summary>
    public class MetadataSource : DataSource
    {
        /// <summary>
        /// Key for DataType with Name="DisplayName".
        /// </summary>
        public const string DisplayNameKey = "DisplayName";
        /// <summary>
        /// Key for DataType with Name="DisplayId".
        /// </summary>
        public const string DisplayIdKey = "DisplayId";
        /// <summary>
        /// Key for DataType with Name="ValidTime".
        /// </summary>
        public const string ValidTimeKey = "ValidTime";

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="item">Appropriate metadata device (not including item details). Get this item with Configuration.Instance.GetItem(...) if needed.</param>
        public MetadataSource(Item item)
            : base(item)
        {
            // Checked after the base constructor has already run, so any work done by the base
            // class happens before a non-metadata item is rejected.
            if (item.FQID.Kind != Kind.Metadata)
            {
                // Any other kind, such as a camera item, fails construction here, so no
                // MetadataSource ever exists for it.
                throw new ImplementationDRARIVELException("Only Metadata items are supported by MetadataSource");
            }
        }

        /// <summary>
        /// Get types of the metadata.
        /// The meta data type contains one or more types of the meta data supported.
        /// </summary>
        /// <returns>List of types supported by the source and the owner of the source.</returns>
        public override List<DataType> GetTypes()
        {
            // Types are looked up by the item's FQID each time rather than cached, so repeated
            // calls can return fresh lists.
            return Util.InternalConfigService.Instance.GetMetadataTypes(Item.FQID);
        }
    }
}
