using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VideoOS.Platform.AccessControl.TypeCategories;

namespace VideoOS.Platform.AccessControl.Elements
{
    /// <summary>
    /// Represents an Access Control Zone Type.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "")]
    public sealed class ACZoneType : ACType
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ACZoneType"/> class.
        /// </summary>
        /// <param name="id">The identifier of the zone type.</param>
        /// <param name="name">The name of the zone type.</param>
        /// <param name="iconKey">The icon key (name) for the type, as given by <see cref="ACInstance.IconKey"/>.</param>
        /// <param name="properties">The properties describing this zone type. This must include all built-in properties for the zone type.</param>
        /// <param name="categories">
        /// An enumeration of category identifiers describing features of the type.
        /// </param>
        public ACZoneType(
            string id,
            string name,
            string iconKey,
            IEnumerable<AccessControl.Plugin.ACProperty> properties,
            IEnumerable<string> categories)
            : base(id, name, iconKey, properties, categories)
        {
        }
    }
}
