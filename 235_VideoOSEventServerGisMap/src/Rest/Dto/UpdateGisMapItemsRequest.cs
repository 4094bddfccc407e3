/*
 * Request body carrying item wrappers to update as "items", each with a type name and its data;
 * the array must be non-null.
 */
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.EventServer.GisMap.Rest.Dto
{
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    public class UpdateGisMapItemsRequest
    {
        [Newtonsoft.Json.JsonProperty("items", Required = Newtonsoft.Json.Required.Always)]
        public GisMapItemDto[] Items { get; set; }
    }
}
