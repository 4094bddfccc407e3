/*
 * Response body returning DrarivelItemData entries as "items"; the key is optional, so a reader
 * may get null instead of an empty array.
 */
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

using VideoOS.GisMapSharedData.DataContracts.Drarivel;

namespace VideoOS.EventServer.GisMap.Rest.Dto
{
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    public class GetGisDrarivelItemsByKindAndAreaResponse
    {
        [JsonProperty("items")]
        public DrarivelItemData[] Items { get; set; }
    }
}
