/*
 * Handles drags that carry a map interaction state instead of a device. While dragging it shows
 * the cursor for that state, and on drop it replays the drop position as a map click on the
 * enclosing ThinkGeoMapControl. It refuses drops onto buildings and keeps no model state.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;

using ThinkGeo.UI.Wpf;

using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;
using VideoOS.UI.Common.WPF.Utils.ExtensionMethods;
using VideoOS.Utilities.Logging;
using VideoOS.Utilities.Validation;


namespace VideoOS.RemoteClient.Plugin.GisMap.DragDrop
{
    public class ToolbarActionDropTarget : IDragDropItemTarget
    {
        public bool CanDrop(IDataObject obj)
        {
            // Only the first format is compared, so the InteractionState must be the data object's
            // leading format; a null data object gives null and returns false.
            var objDataType = obj?.GetFormats().FirstOrDefault();
            return objDataType == typeof(InteractionState).FullName;
        }

        public bool SupportsDropOnBuilding => false;

        public ToolbarActionDropTarget(IGisMapModel model)
        {
        }

        public void SetCursor(IDataObject data)
        {
            var val = (InteractionState)data.GetData(
                data.GetFormats().First());
            // States with no entry in the table leave the current cursor unchanged.
            if (_xlatCursors.ContainsKey(val))
                Mouse.SetCursor(_xlatCursors[val]);
        }

        /// <summary>
        /// The table is built once, when the type is first used; only these five states get a
        /// custom cursor.
        /// </summary>
        private static Dictionary<InteractionState, Cursor> _xlatCursors =
            new Dictionary<InteractionState, Cursor> {
                {InteractionState.HandDragMap, CursorHelper.GetInteractionCursor(InteractionState.HandDragMap)},
                {InteractionState.Pan, CursorHelper.GetInteractionCursor(InteractionState.Pan)},
                {InteractionState.RotateMap, CursorHelper.GetInteractionCursor(InteractionState.RotateMap)},
                {InteractionState.SelectBuilding2D, CursorHelper.GetInteractionCursor(InteractionState.SelectBuilding2D)},
                {InteractionState.SelectBuilding3D, CursorHelper.GetInteractionCursor(InteractionState.SelectBuilding3D)}
            };

        public async Task HandleDropAsync(DragEventArgs args, MapPoint mapPoint, MapLevel mapLevel)
        {
           var mapView = args.Source as MapView;
            var mapControl = mapView.GetVisualParent<ThinkGeoMapControl>();

            // Click based actions will execute here

            var p = args.GetPosition(mapControl);


            // The position is taken relative to the map control. The click runs through the
            // application dispatcher at Normal priority, and awaiting the operation keeps the drop
            // task open until it finishes. A null mapControl turns the click into a no-op.
            await System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {
                mapControl?.FireOnMapClick(p);
            }));
        }
    }
}
