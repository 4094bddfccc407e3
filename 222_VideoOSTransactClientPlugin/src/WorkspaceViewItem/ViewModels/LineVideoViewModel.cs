/*
 * Holds the video context for one transaction line: its timestamp and the camera items that its
 * camera ids resolve to in the platform configuration. Ids that resolve to no camera are skipped,
 * and a null id list leaves the collection empty.
 */
using System;
using System.Collections.ObjectModel;
using VideoOS.Platform;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.Transact.ClientPlugin.WorkspaceViewItem.ViewModels
{
    internal class LineVideoViewModel : ViewModelBase
    {
        /// <summary>
        /// The constructor always overwrites this MinValue initializer.
        /// </summary>
        private readonly DateTime _lineStartTime = DateTime.MinValue;

        private readonly ObservableCollection<Item> _transactionCameras = new ObservableCollection<Item>();

        public LineVideoViewModel(TransactLineViewModel lineModel)
        {
            _lineStartTime = lineModel.LineTimestamp;

            if (lineModel.CameraIds != null)
            {
                foreach (var cameraId in lineModel.CameraIds)
                {
                    var cameraItem = Platform.Configuration.Instance.GetItem(cameraId, Kind.Camera);
                    if (cameraItem != null)
                        _transactionCameras.Add(cameraItem);
                }
            }
        }

        public DateTime LineStartTime { get { return _lineStartTime; } }
        public ObservableCollection<Item> TransactionCameras { get { return _transactionCameras; } }
    }
}
