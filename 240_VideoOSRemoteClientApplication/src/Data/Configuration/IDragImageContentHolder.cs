using System.Windows.Media.Imaging;

namespace VideoOS.RemoteClient.Application.Data.Configuration;

/// <summary>
/// A view item that implements this interface can create their own image displayed during D&D operation.
/// </summary>
internal interface IDragImageContentHolder
{
    /// <summary>
    /// A view item that implements this interface can create their own image displayed during D&D operation.
    /// </summary>
    BitmapSource GetDragOverlayImage();
}
