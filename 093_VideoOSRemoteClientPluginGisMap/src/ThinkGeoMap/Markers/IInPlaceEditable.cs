/*
 * Declares the beginning and end of in-place editing, each returning a bool.
 */
namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers
{
    internal interface IInPlaceEditable
    {
        bool BeginInPlaceEdit();
        bool EndInPlaceEdit();
    }
}
