/*
 * Response body returning the ids of updated items as "ids"; a null array is refused because of
 * Required.Always.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.EventServer.GisMap.Rest.Dto
{
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    public class UpdateGisMapItemsResponse
    {
        [Newtonsoft.Json.JsonProperty("ids", Required = Newtonsoft.Json.Required.Always)]
        public Guid[] Ids { get; set; }
    }
}
