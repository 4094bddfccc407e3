/*
 * Holds an optional error message and numeric code; either may be null.
 */
namespace VideoOS.WebRTC.DataModel.Commands;
internal class ErrorObject
{
    public string? Message { get; set; }
    public int? Code { get; set; }
}
