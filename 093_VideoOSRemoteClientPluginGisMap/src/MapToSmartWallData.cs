/*
 * Carries the map state written when a map item is dragged: a startup position, a scale and the
 * visibility of each layer, stored as immutable LayerDragData pairs. The defaults "" and -1 mark
 * data that was never loaded.
 */
using System.Collections.Generic;
using ValidationExtensions = VideoOS.Utilities.Validation.ValidationExtensions;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Plugin.GisMap
{
    internal struct LayerDragData
    {
        internal LayerDragData(System.Guid id, bool isVisible)
        {
            Id = id;
            IsVisible = isVisible;
        }

        internal System.Guid Id { get; }

        internal bool IsVisible { get; }
    }
    internal class MapToSmartWallData
    {
        internal string StartupPosition { get; set; } = "";
        internal double CurrentScale { get; set; } = -1;
        internal List<LayerDragData> LayerDragInfos { get; } = new List<LayerDragData>();

        /// <summary>
        /// True only when both position and scale were loaded and the selected view is a SmartWall
        /// or a SmartWall preview. With no selected view it returns false.
        /// </summary>
        internal bool HasInfo([NotNull]IWorkroom workroom)
        {
            ValidationExtensions.NullCheck(workroom);
            bool result = !string.IsNullOrWhiteSpace(StartupPosition) && CurrentScale != -1;
            var view = workroom.ViewSelector.SelectedView;
            if(view != null)
            {
                result &= view.ViewType == global::VideoOS.RemoteClient.Application.Data.Configuration.View.ViewTypes.SmartWall || view.IsSmartWallPreview;

                return result;
            }

            return false;
        }
    }
}
