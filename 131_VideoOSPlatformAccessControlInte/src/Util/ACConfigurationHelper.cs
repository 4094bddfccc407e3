using System.Linq;
using VideoOS.Platform.AccessControl.Internal.InternalSerializationClasses;
using VideoOS.Platform.AccessControl.Plugin;

namespace VideoOS.Platform.AccessControl.Internal.Util
{
    /// <summary>
    /// Access control configuration helper
    /// </summary>
    public class ACConfigurationHelper
    {
        /// <summary>
        /// Creates an <see cref="ACConfiguration"/> from the specified serialized string.
        /// </summary>
        /// <param name="serializedString">The serialized type.</param>
        /// <returns>The configuration or <c>null</c> if the specified string cannot be converted.</returns>
        public static ACConfiguration CreateACConfiguration(string serializedString)
        {
            // A string that cannot be deserialized gives null here, and the method passes that on
            // rather than throwing.
            var serializeData = ACConfigurationSerializeData.Deserialize(serializedString);
            if (serializeData == null)
                return null;

            // The element list is copied to an array so the configuration does not share the
            // deserialized list.
            return ACConfiguration.CreateACConfiguration(serializeData.Timestamp, serializeData.ACElements.ToArray());
        }

        /// <summary>
        /// Serializes an <see cref="ACConfiguration"/>.
        /// </summary>
        /// <param name="acConfiguration">The configuration to serialize.</param>
        /// <returns>A string representation of the configuration.</returns>
        public static string Serialize(ACConfiguration acConfiguration)
        {
            // A null configuration becomes null serialize data; what the serializer then returns
            // depends on ACConfigurationSerializeData.
            return ACConfigurationSerializeData.Serialize(SerializeData(acConfiguration));
        }

        internal static ACConfigurationSerializeData SerializeData(ACConfiguration acConfiguration)
        {
            if (acConfiguration == null)
                return null;

            // ACElements is copied into a new list, so later changes to the snapshot list do not
            // reach the configuration.
            return new ACConfigurationSerializeData
            {
                Timestamp = acConfiguration.Timestamp,
                ACElements = acConfiguration.ACElements.ToList()
            };
        }
    }
}
