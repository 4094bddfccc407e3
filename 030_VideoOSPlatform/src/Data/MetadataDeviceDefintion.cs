/*
 * Holds an ordered list of metadata type definitions for one device stream and flattens it into
 * string key/value parameters. The factory methods seed the list with a single GPS or bounding-box
 * definition. Flattening writes a count key, then each type's keys under a numbered prefix,
 * passing current values through when they are given.
 */
using System.Collections.Generic;
using System.Globalization;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// Describes a device cabaibility/channel
    /// </summary>
    public class MetadataDeviceDefintion
    {
        /// <summary>
        /// Contains a list of MetadataTypeDefinition
        /// </summary>
        public List<MetadataTypeDefinition> MetadataTypes
        {
            // Getter only; the factories' collection initializers add to this list rather than
            // replacing it.
            get { return _metadataTypes; }
        }

        private readonly List<MetadataTypeDefinition> _metadataTypes = new List<MetadataTypeDefinition>();

        /// <summary>
        /// Generates a GPS device capability
        /// </summary>
        /// <returns></returns>
        public static MetadataDeviceDefintion CreateGpsDevice()
        {
            return new MetadataDeviceDefintion
            {
                MetadataTypes = { MetadataTypeDefinition.CreateGpsDefinition() }
            };
        }

        /// <summary>
        /// Generates a BoundingBox device capability
        /// </summary>
        /// <returns></returns>
        public static MetadataDeviceDefintion CreateBoundingBoxDevice()
        {
            return new MetadataDeviceDefintion
            {
                MetadataTypes = { MetadataTypeDefinition.CreateBoundingBoxDefinition() }
            };
        }

        internal void GenerateDeviceParameters(string devicePrefix, IDictionary<string, string> parameters)
        {
            GenerateDeviceParametersWithCurrent(devicePrefix, parameters, null);

        }
        internal void GenerateDeviceParametersWithCurrent(string devicePrefix, IDictionary<string, string> parameters, IDictionary<string, string> currentValues)
        {
            // The invariant culture keeps the digits the same under any locale; Dictionary.Add
            // throws if this key already exists.
            parameters.Add(devicePrefix + ".Count", _metadataTypes.Count.ToString(CultureInfo.InvariantCulture));

            for (int i = 0; i < _metadataTypes.Count; i++)
            {
                // Example: devicePrefix "MDStream.0" with i 1 gives the prefix "MDStream.0.1".
                string prefix = devicePrefix + "." + i.ToString(CultureInfo.InvariantCulture);
                _metadataTypes[i].GenerateTypeDefinitionParametersWithCurrent(prefix, parameters, currentValues);
            }
        }
    }
}
