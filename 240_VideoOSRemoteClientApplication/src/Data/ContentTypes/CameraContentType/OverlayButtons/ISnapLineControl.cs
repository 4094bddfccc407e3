/*
 * An overlaid control drawn as a snap line, with a settable position and size.
 */
using System.Drawing;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.OverlayButtons;

internal interface ISnapLineControl : IOverlayedControl
{
    void Close();
    Point SnapLinePosition { get; set; }
    Size SnapLineSize { get; set; }
}
