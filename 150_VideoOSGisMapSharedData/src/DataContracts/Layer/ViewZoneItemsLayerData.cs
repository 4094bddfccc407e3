/*
 * Map layer whose only added field is a repository Guid, which stays Guid.Empty until set.
 */
using System;
using Newtonsoft.Json;
using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts.Layer
{
    [ClassDataProperty("ViewZoneItemsLayerData")]
    public class ViewZoneItemsLayerData : MapLayerData
    {
        [DataProperty]
        [JsonProperty("repositoryId")]
        public Guid RepositoryId { get; set; }
    }
}
