/*
 * Binds the one required timestamp of a JPEG request; Newtonsoft turns the JSON string into a
 * DateTime and fails on a missing or unparsable value.
 */
using System;

using Newtonsoft.Json;

namespace VideoOS.GatewayService.DataModels
{
    public class JpegGetRequestData
    {
        /*
          {
             "timestamp" : "2018-03-03 11:40:42"
          }
         */
        [JsonProperty(Required = Required.Always)]
        public DateTime TimeStamp { get; set; }
    }
}
