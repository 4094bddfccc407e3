using System;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// Describes a metadata type and contains references to some standard predefined metadata type ids.
    /// </summary>
    public class MetadataType 
    {
        /// <summary>
        /// Every property reads this descriptor live, and the instance holds no other state.
        /// </summary>
        private IMetadataTypeInfo _metadataDeviceTypeInfo;

        /// <summary>
        /// Returns the unique system Id of this metadata type
        /// </summary>
        public Guid Id => _metadataDeviceTypeInfo.Id;

        /// <summary>
        /// Returns the name of this metadata type
        /// </summary>
        public string Name => _metadataDeviceTypeInfo.Name;

        /// <summary>
        /// Returns the unique system Id of the display type of this metadata instance
        /// </summary>
        public Guid DisplayId => _metadataDeviceTypeInfo.DisplayId;

        /// <summary>
        /// Returns the name of the display type of this metadata instance
        /// </summary>
        public string DisplayName => _metadataDeviceTypeInfo.DisplayName;

        /// <summary>
        /// Returns the valid time of this metadata type
        /// </summary>
        public virtual int ValidTime => _metadataDeviceTypeInfo.ValidTime;

        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="metadataTypeInfo"></param>
        public MetadataType(IMetadataTypeInfo metadataTypeInfo)
        {
            // Public, so any IMetadataTypeInfo can be wrapped, for example one built by hand for
            // comparison.
            _metadataDeviceTypeInfo = metadataTypeInfo;
        }

        /// <summary>
        /// Standard metadata id for bounding boxes
        /// </summary>
        public static readonly Guid BoundingBoxTypeId = new Guid("8bea15bb-2eb6-4bc3-bdda-d1773374abad");

        /// <summary>
        /// Id for a display type for bounding box.
        /// </summary>
        public static readonly Guid BoundingBoxDisplayId = new Guid("aa02034c-132b-421d-a62e-f3c05808a417");
    }
}
