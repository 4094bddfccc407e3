/*
 * Response body listing DrarivelPluginData entries as "plugins"; the key is optional, so the array
 * may be null.
 */
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

using VideoOS.GisMapSharedData.DataContracts.Drarivel;

namespace VideoOS.EventServer.GisMap.Rest.Dto
{
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    public class GetGisQuadaRoResponse
    {
        [JsonProperty("plugins")]
        public DrarivelPluginData[] Plugins { get; set; }
    }
}
