using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using VideoOS.Platform.AccessControl.TypeCategories;

namespace VideoOS.Platform.AccessControl.Elements
{
    /// <summary>
    /// Represents an Access Control Zone.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "")]
    public sealed class ACZone : ACInstance
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ACZone"/> class.
        /// </summary>
        /// <param name="id">The identifier of the zone.</param>
        /// <param name="name">The name of the zone.</param>
        /// <param name="iconKey">The icon key (name) for the zone, as given by <see cref="ACInstance.IconKey"/>.</param>
        /// <param name="properties">The properties describing the zone. This must include all built-in properties of the zone.</param>
        /// <param name="instanceTypeId">The identifier of the type this zone derives from.</param>
        public ACZone(
            string id,
            string name,
            string iconKey,
            IEnumerable<AccessControl.Plugin.ACProperty> properties,
            string instanceTypeId)
            : base(id, name, iconKey, properties, instanceTypeId)
        {
        }
    }
}
