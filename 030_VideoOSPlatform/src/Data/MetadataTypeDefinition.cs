using System;
using System.Collections.Generic;
using System.Globalization;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// Describes one type of metadata that a metadata device delivers, with the capabilities that
    /// the user can adjust for it.
    /// </summary>
    public class MetadataTypeDefinition
    {
        private readonly List<MetadataDeviceCapability> _capabilities = new List<MetadataDeviceCapability>();

        /// <summary>
        /// Gets/Sets the name of the metadata type.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets/Sets the id of the metadata type.
        /// </summary>
        public Guid TypeId { get; set; }

        /// <summary>
        /// Gets/Sets a meaningful name for the metadata type.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets/Sets the id of the display name.
        /// </summary>
        public Guid DisplayId { get; set; }

        /// <summary>
        /// The capabilities of the type.
        /// </summary>
        public List<MetadataDeviceCapability> Capabilities
        {
            get { return _capabilities; }
        }

        /// <summary>
        /// Generates the GPS metadata type, with a valid time capability.
        /// </summary>
        public static MetadataTypeDefinition CreateGpsDefinition()
        {
            return new MetadataTypeDefinition
            {
                Name = "GPS",
                TypeId = new Guid("E634BF72-94F0-497B-A63D-9363AAD3CAB7"),
                DisplayName = "GPS",
                DisplayId = new Guid("2DD43C94-372C-49C6-B834-15A4AC723C6C"),
                Capabilities = { DataCapability.CreateValidTimeCapability() }
            };
        }

        /// <summary>
        /// Generates the bounding box metadata type, with a valid time capability.
        /// </summary>
        public static MetadataTypeDefinition CreateBoundingBoxDefinition()
        {
            return new MetadataTypeDefinition
            {
                Name = "BoundingBox",
                TypeId = new Guid("8bea15bb-2eb6-4bc3-bdda-d1773374abad"),
                DisplayName = "Bounding box",
                DisplayId = new Guid("aa02034c-132b-421d-a62e-f3c05808a417"),
                Capabilities = { DataCapability.CreateValidTimeCapability() }
            };
        }

        internal void GenerateTypeDefinitionParametersWithCurrent(string typePrefix, IDictionary<string, string> parameters, IDictionary<string, string> currentValues)
        {
            // Same layout as the device: the type's own keys, then its capabilities under
            // typePrefix.0, typePrefix.1, ...
            parameters.Add(typePrefix + ".Name", Name);
            parameters.Add(typePrefix + ".GUID", TypeId.ToString());
            parameters.Add(typePrefix + ".Disp.Name", DisplayName);
            parameters.Add(typePrefix + ".Disp.GUID", DisplayId.ToString());
            parameters.Add(typePrefix + ".Count", _capabilities.Count.ToString(CultureInfo.InvariantCulture));
            for (int i = 0; i < _capabilities.Count; i++)
            {
                _capabilities[i].GenerateDeviceCapabilityParametersWithCurrent(typePrefix + "." + i.ToString(CultureInfo.InvariantCulture), parameters, currentValues);
            }
        }
    }
}
