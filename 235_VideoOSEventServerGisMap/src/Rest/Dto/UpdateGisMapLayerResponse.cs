/*
 * Response body returning the id of the updated layer; "id" is required, and a JSON null cannot
 * become a Guid.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

namespace VideoOS.EventServer.GisMap.Rest.Dto
{
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    public class UpdateGisMapLayerResponse
    {
        [JsonProperty("id", Required = Required.Always)]
        public Guid Id { get; set; }
    }
}
