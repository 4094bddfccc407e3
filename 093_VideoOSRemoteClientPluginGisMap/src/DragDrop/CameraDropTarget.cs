/*
 * Lets cameras be dropped on the GIS map, including onto buildings. A drop is allowed when
 * ExtractCameras finds at least one entry in the dragged data, and HandleDrop passes those
 * entries, the drop point and the level to AddCamerasHelper.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;

namespace VideoOS.RemoteClient.Plugin.GisMap.DragDrop
{
    partial class CameraDropTarget : IDragDropItemTarget
    {
        private readonly IGisMapModel _model;

        internal CameraDropTarget(IGisMapModel model)
        {
            _model = model;
        }

        public bool CanDrop(IDataObject obj)
        {
            // An empty extraction makes Any() false, which rejects the drop.
            return ExtractCameras(obj).Any();
        }

        public bool SupportsDropOnBuilding { get { return true; } }

        public async Task HandleDrop(DragEventArgs args, MapPoint mapPoint, MapLevel mapLevel)
        {
            // Extraction runs again on args.Data here, and the selection is cleared after the
            // items are added.
            await AddCamerasHelper.AddCameras(_model, ExtractCameras(args.Data), mapPoint, mapLevel, MapItemConstructorActions.ClearSelectionAfter);
        }

        /// <summary>
        /// Leaves the cursor unchanged.
        /// </summary>
        public void SetCursor(IDataObject data)
        {
        }
    }
}
