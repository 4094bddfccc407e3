using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace VideoOS.WebRTC.DataModel;

/// <summary>
/// Serialized by member name, so renaming a member changes the wire value; the numeric values are
/// not sent.
/// </summary>
[JsonConverter(typeof(StringEnumConverter))]
public enum PtzMoveDirection
{
    upLeft = 7,//Up-Left
    up = 6,//Up
    upRight = 8,//Up-Right
    right = 5,//Right
    downRight = 2,//Down-Right
    down = 0,//Down
    downLeft = 1,//Down-Left
    left = 4,// Left
    home = 3,// Home
    zoomIn = 9,// Zoom In
    zoomOut = 10,// Zoom Out
}
