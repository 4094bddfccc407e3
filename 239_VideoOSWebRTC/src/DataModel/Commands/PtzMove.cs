/*
 * Carries one move direction, serialized as the enum member name rather than its number.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace VideoOS.WebRTC.DataModel.Commands;

public class PtzMove
{
    [JsonConverter(typeof(StringEnumConverter))]
    public PtzMoveDirection Direction { get; set; }
}
