/*
 * Binds the pixel width and height requested for a live JPEG; both are required, so a body missing
 * either one fails to deserialize.
 */
using Newtonsoft.Json;

namespace VideoOS.GatewayService.DataModels
{
    public class JpegGetLiveRequestData
    {
        /*
          {
             "width" : 1920,
             "height" : 1080
          }
         */
        [JsonProperty(Required = Required.Always)]
        public int Width { get; set; }

        [JsonProperty(Required = Required.Always)]
        public int Height { get; set; }
    }
}
