/*
 * Runs the drag of a workspace tab: it packs the tab's view into a DraggedView data object, shows
 * a DragoutFrame that follows the mouse, and starts a copy drag-and-drop from the tab element.
 * During the drag each GiveFeedback event moves the frame; afterwards the handler is detached, the
 * frame's final rectangle is stored in NewFloatingWindowRect and the frame is closed.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Telemetry;
using VideoOS.RemoteClient.Application.Common.Utils;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.Offline;
using VideoOS.RemoteClient.Application.Data.ViewLayouts;
using VideoOS.RemoteClient.Application.DragDrop;
using VideoOS.RemoteClient.UI.Common.DragDrop;
using VideoOS.UI.Common.WPF.Utils.WindowExtensions;
using Point = System.Windows.Point;

namespace VideoOS.RemoteClient.Application.UI.WorkspaceTab
{
    internal class TabDragManager
    {
        private readonly ILogger _logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");
        private DragoutFrame _dragOutFrame;

        internal DragDropEffects TabDragDropEffects { get; set; }
        
        internal Rect NewFloatingWindowRect { get; set; }

        internal void DragDropTab(IWorkSpaceItem workSpaceItem, FrameworkElement workspaceTabElement)
        {
            var dto = new List<DraggedViewItem>();
            View view = null;

            // Without an attached view the drag is abandoned after logging; no frame is shown and
            // NewFloatingWindowRect keeps its previous value.
            if (workSpaceItem.AttachedView != null)
            {
                view = workSpaceItem.AttachedView;
            }
            else
            {
                _logger.LogError("No View could be found when dragging tab.");
                return;
            }

            foreach (ConfigurationItemBase viewItem in view.ViewItems)
            {
                // Each view item is serialized with IsDragging set, so the data object holds one
                // XML entry per item in view order.
                var draggedViewItem = new DraggedViewItem
                {
                    ViewItemXml = ViewGroupManager.GetSerializedData(viewItem, new OfflineSerializationData { IsDragging = true })
                };
                dto.Add(draggedViewItem);
            }

            var draggedView = new DraggedView();
            draggedView.ViewItems.AddRange(dto);
            // The dragged view always carries the 1x1 layout's id, whatever layout the source view
            // used.
            draggedView.ViewLayoutCustomId = new ViewLayout1x1().Id;
            draggedView.IsDragToSmartWallSupported = workSpaceItem.IsDragToSmartWallSupported;

            var data = new DataObject(draggedView);

            // Determine mouse position relative to the visual element,
            // which will also be used as mouse position to anchor from
            // when showing the drag-out floating window
            var currentScreenPosition = Mouse.GetPosition(workspaceTabElement);

            _dragOutFrame = new DragoutFrame(workspaceTabElement, currentScreenPosition);
            _dragOutFrame.Show();
            
            // Attached only for this drag and detached again once DoDragDropSafe returns.
            workspaceTabElement.GiveFeedback += WorkSpaceTabView_GiveFeedback;

            DragDropHelper.DoDragDropSafe(workspaceTabElement, data, DragDropEffects.Copy);

            workspaceTabElement.GiveFeedback -= WorkSpaceTabView_GiveFeedback;

            // Read before Close while the frame still holds its last position; Rect.Empty here
            // means the frame's top-left ended over the starting element.
            NewFloatingWindowRect = _dragOutFrame.GetDraggedOutWindowLocationAndSize();
            _dragOutFrame.Close();
        }

        private void WorkSpaceTabView_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            // Turning off default cursors leaves in place the No or Arrow cursor that the frame's
            // hook sets.
            e.UseDefaultCursors = false;
            _dragOutFrame.UpdateWindowPosition();
            e.Handled = true;
        }
    }
}
