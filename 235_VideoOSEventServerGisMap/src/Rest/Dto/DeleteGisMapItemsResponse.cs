/*
 * Response body returning the ids of deleted map items as "ids"; Required.Always makes Newtonsoft
 * refuse to write a null array.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.EventServer.GisMap.Rest.Dto
{
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    public class DeleteGisMapItemsResponse
    {
        [Newtonsoft.Json.JsonProperty("ids", Required = Newtonsoft.Json.Required.Always)]
        public Guid[] Ids { get; set; }
    }
}
