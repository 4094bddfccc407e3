/*
 * Request body naming one map to delete; "id" must be present, and since Guid is a value type a
 * JSON null is rejected.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.EventServer.GisMap.Rest.Dto
{
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    public class DeleteGisMapRequest
    {
        [Newtonsoft.Json.JsonProperty("id", Required = Newtonsoft.Json.Required.Always)]
        public Guid Id { get; set; }
    }
}
