/*
 * Two-coordinate point marked as class-data type "Position2D", used for polygon rings; X and Y
 * carry lowercase JSON names, and a null UnknownInstance makes unrecognized data load into a plain
 * Position2D.
 */
using Newtonsoft.Json;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Interfaces;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [ClassDataProperty("Position2D")]
    public class Position2D: IUnknownDataProperties, IUnknownInstance
    {
        [DataProperty, JsonProperty("x")]
        public double X { get; set; }
        [DataProperty, JsonProperty("y")]
        public double Y { get; set; }


        [JsonIgnore]
        public DataProperty[] UnknownData { get; set; }
        [JsonIgnore]
        IUnknownClassData IUnknownInstance.UnknownInstance => null;
    }
}
