/*
 * Response body returning the deleted map's Guid as "id"; the key must be present, and a JSON null
 * cannot become a Guid.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.EventServer.GisMap.Rest.Dto
{
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    public class DeleteGisMapResponse
    {
        [Newtonsoft.Json.JsonProperty("id", Required = Newtonsoft.Json.Required.Always)]
        public Guid Id { get; set; }
    }
}
