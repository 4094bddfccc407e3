/*
 * Three-coordinate point marked as class-data type "Position"; X, Y and Z carry lowercase JSON
 * names, UnknownData is kept out of JSON, and a null UnknownInstance makes data of an unrecognized
 * type load into a plain Position.
 */
using Newtonsoft.Json;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Interfaces;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [ClassDataProperty("Position")]
    public class Position: IUnknownDataProperties, IUnknownInstance
    {
        [DataProperty, JsonProperty("x")]
        public double X { get; set; }
        [DataProperty, JsonProperty("y")]
        public double Y { get; set; }
        [DataProperty, JsonProperty("z")]
        public double Z { get; set; }


        [JsonIgnore]
        public DataProperty[] UnknownData { get; set; }
        [JsonIgnore]
        IUnknownClassData IUnknownInstance.UnknownInstance => null;
    }
}
