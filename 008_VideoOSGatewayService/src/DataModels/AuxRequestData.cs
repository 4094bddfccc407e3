/*
 * Binds a request body carrying one integer auxiliary number, which Newtonsoft rejects if the
 * number is absent.
 */
using Newtonsoft.Json;

namespace VideoOS.GatewayService.DataModels
{
    public class AuxRequestData
    {
        /*
        {
          "auxNr" : 5
        }
         */
        [JsonProperty(Required = Required.Always)]
        public int AuxNr { get; set; }
    }
}
