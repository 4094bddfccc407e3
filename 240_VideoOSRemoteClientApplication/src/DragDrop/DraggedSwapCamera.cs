/*
 * Carries the data for a camera drag that swaps positions: the dragged camera's id, an index and
 * the view item. [Serializable] allows binary serialization, which also needs CameraViewItem to be
 * serializable.
 */
using System;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;

namespace VideoOS.RemoteClient.Application.DragDrop
{
    /// <summary>
    /// add a class to store the camera which will be replace and store it into the draggedData object.
    /// So when the camera is dropped on the old camera position, it could be move to the dragged camera position.
    /// </summary>
    [Serializable]
    public class DraggedSwapCamera
    {
        public Guid CameraIdDragged {get; set;}

        public int DraggedIndex { get; set; }

        public CameraViewItem CameraViewItem { get; set; }
    }
}
