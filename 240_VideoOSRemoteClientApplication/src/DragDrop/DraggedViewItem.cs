using System;
using VideoOS.Platform;

namespace VideoOS.RemoteClient.Application.DragDrop
{
    /// <summary>
    /// Serializable so it can be carried as drag data; the view item itself travels as XML text.
    /// </summary>
    [Serializable]
    public class DraggedViewItem
    {
        /// <summary>
        /// Index of the dragged ViewItem inside the view
        /// </summary>
        public int DraggedIndex { get; set; }
        /// <summary>
        /// Id of the workspace window that the ViewItem is dragged from
        /// </summary>
        public Guid WindowId { get; set; }
        /// <summary>
        /// Xml for ViewItem in view
        /// </summary>
        public string ViewItemXml { get; set; }
        /// <summary>
        /// Id of the process in which the drag started.
        /// </summary>
        public int StartingDragProcessId { get; set; }
    }
}
