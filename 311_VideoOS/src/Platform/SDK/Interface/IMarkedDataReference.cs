/*
 * Pairs a reference string with the time it belongs to.
 */
namespace VideoOS.Platform.SDK.Interface
{
    public interface IMarkedDataReference
    {
        string Reference { get; set; }
        System.DateTime Time { get; set; }
    }
}
