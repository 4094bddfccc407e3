/*
 * Map layer for access control unit items. It names a repository by Guid and holds two flags, one
 * for the unit's background disk and one for its title.
 */
using System;
using Newtonsoft.Json;
using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts.Layer
{
    [ClassDataProperty("AccessControlUnitLayerData")]
    public class AccessControlUnitLayerData : MapLayerData
    {
        [DataProperty]
        [JsonProperty("repositoryId")]
        public Guid RepositoryId { get; set; }

        /// <summary>
        /// A bool defaults to false, so both flags are false until set.
        /// </summary>
        [DataProperty]
        [JsonProperty("isACUnitBackgroundDiskVisible")]
        public bool IsACUnitBackgroundDiskVisible { get; set; }

        [DataProperty]
        [JsonProperty("isACUnitTitleVisible")]
        public bool IsACUnitTitleVisible { get; set; }
    }
}
