/*
 * Response body holding DrarivelItemMenuActionsData entries under "pluginActions"; without
 * Required the key may be absent, which leaves PluginActions null rather than empty.
 */
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

using VideoOS.GisMapSharedData.DataContracts.Drarivel;

namespace VideoOS.EventServer.GisMap.Rest.Dto
{
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    public class GetGisDrarivelItemMenuActionsResponse
    {
        [JsonProperty("pluginActions")]
        public DrarivelItemMenuActionsData[] PluginActions { get; set; }
    }
}
