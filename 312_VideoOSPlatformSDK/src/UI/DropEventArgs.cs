/*
 * Event data for a drop: the dropped object and a point.
 */
namespace VideoOS.Platform.SDK.UI
{
    internal class DropEventArgs : System.EventArgs
    {
        public object DropData { get; set; }
        public System.Drawing.Point DropPoint { get; set; }
    }
}
