/*
 * Request body naming layers to delete by Guid id; "ids" must be present and non-null, and
 * duplicates are not filtered here.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.EventServer.GisMap.Rest.Dto
{
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    public class DeleteGisMapLayersRequest
    {
        [Newtonsoft.Json.JsonProperty("ids", Required = Newtonsoft.Json.Required.Always)]
        public Guid[] Ids { get; set; }
    }
}
