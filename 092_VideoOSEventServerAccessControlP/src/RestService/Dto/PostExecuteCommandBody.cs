/*
 * Request body naming the operationable instance to act on; the
 * "accessControlOperationableInstanceId" key must be present in the JSON.
 */
using System;
using Newtonsoft.Json;

namespace VideoOS.EventServer.AccessControl.Plugin.RestService.Dto
{
    public class PostExecuteCommandBody
    {
        [JsonProperty("accessControlOperationableInstanceId", Required = Required.AllowNull)]
        public Guid AccessControlOperationableInstanceId { get; set; }
    }
}
