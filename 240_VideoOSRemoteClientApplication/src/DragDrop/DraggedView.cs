/*
 * Serializable drag-and-drop data for a view: its layout id, the view items being dragged, and
 * whether the view can be dropped on a smart wall.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.RemoteClient.Application.DragDrop
{
    [Serializable]
    public class DraggedView
    {
        /// <summary>
        /// Starts out as an empty list, so ViewItems is never null unless a serializer assigns one.
        /// </summary>
        private List<DraggedViewItem> _viewItems = new List<DraggedViewItem>();

        public Guid ViewLayoutCustomId { get; set; }
        public List<DraggedViewItem> ViewItems { get => _viewItems; private set => _viewItems = value; }
        public bool IsDragToSmartWallSupported { get; set; }
    }
}
