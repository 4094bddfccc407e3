/*
 * Builds a video wall cell drop target for view item plugins. CanHandle reads the dragged string
 * payload as PlatformContentTypesDragData and scans every registered plugin definition for a view
 * item plugin whose Id matches one of the dragged content types. It keeps the first match in a
 * field. HandleDrop depends on that match, so CanHandle must return true first. HandleDrop then
 * builds a view item from the matched plugin, copies the dragged content type's properties onto
 * it, places it in the target monitor cell and clears the stored match.
 */
using System.Linq;
using System.Windows;
using VideoOS.Platform.Client;
using VideoOS.Platform.Util;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Data.DragDrop;
using VideoOS.RemoteClient.Application.DRARIVEL;
using VideoOS.RemoteClient.Plugin.VideoWall.UIElements;

namespace VideoOS.RemoteClient.Plugin.VideoWall.UIElements.DropTargets
{
    /// <summary>
    /// Holds a singeAlarm plugin that is created within a drop target.
    /// That plugin is returned to the monitor that then places
    /// the view item in the monitor.
    /// </summary>
    internal class VideoWallAlarmDropTarget : VideoWallDropTarget, IVideoWallCellDropTarget
    {
        /// <summary>
        /// Match found by the last successful CanHandle call and consumed by HandleDrop; null when
        /// no match is pending.
        /// </summary>
        private ViewItemPlugin _singleAlarmPlugin;

        public VideoWallAlarmDropTarget(VideoWallMonitor target) : base(target)
        {
        }

        public override bool CanHandle(DragEventArgs e)
        {
            // Any missing piece returns false: null event args, null data, no string payload, or a
            // payload that is not PlatformContentTypesDragData.
            if (e != null)
            {
                var data = e.Data;
                if (data != null)
                {
                    var str = data.GetData(typeof(string)) as string;
                    if (str != null)
                    {
                        var dragData = DragDataBase.Deserialize(str) as PlatformContentTypesDragData;

                        if (dragData != null)
                        {
                            foreach (VideoOS.Platform.PluginDefinition pluginDefinition in PluginManager.GetPluginDefinitions())
                            {
                                if (pluginDefinition.ViewItemPlugins != null)
                                {
                                    foreach (var viewItemPlugin in pluginDefinition.ViewItemPlugins)
                                    {
                                        // Plugin Ids are compared as strings with content type
                                        // Ids. The search stops at the first plugin, in definition
                                        // order, that appears anywhere in the dragged list.
                                        if (dragData.ContentTypes.FirstOrDefault(x =>
                                            x.Id == viewItemPlugin.Id.ToString()) != null)
                                        {
                                            _singleAlarmPlugin = viewItemPlugin;

                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Repeats the deserialization that CanHandle did instead of caching it, so the drag data
        /// must still hold the same string payload.
        /// </summary>
        public void HandleDrop(DragEventArgs e, VideoWallMonitorCellData extraArg)
        {
            var data = e.Data.GetData(typeof(string)) as string;
            var dragData = (PlatformContentTypesDragData)DragDataBase.Deserialize(data);
            // First throws if no dragged content type carries the stored plugin's Id, and the
            // member access throws if the field is null. Both cases happen when CanHandle has not
            // just returned true.
            var contentType = dragData.ContentTypes.First(x => x.Id == _singleAlarmPlugin.Id.ToString());

            // Without a video wall manager nothing is placed, but the stored plugin is still
            // cleared below.
            if (Application.Application.ControllerManager?.ApplicationController.VideoWallManager != null)
            {
                var type = new PlatformContentType(_singleAlarmPlugin);
                var viewItem = (PlatformViewItem)type.GenerateViewItem();
                if (contentType.Properties != null)
                {
                    foreach (var prop in contentType.Properties)
                    {
                        viewItem.SetProperty(prop.Key, prop.Value);
                    }
                }
                ((VideoWallMonitor)(this.Target)).SetViewItemForCell(extraArg.ViewId, extraArg.CellId + 1, viewItem);
            }

            // Cleared so a later drop cannot reuse a stale match without a fresh CanHandle.
            _singleAlarmPlugin = null;
        }
    }
}
