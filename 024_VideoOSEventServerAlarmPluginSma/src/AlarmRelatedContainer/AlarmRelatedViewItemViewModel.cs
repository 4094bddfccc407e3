/*
 * Switches an alarm-related view between a map and a smart map and forwards alarm-list selections
 * to the matching embedded map control. Init must run first. It stores the two map control window
 * ids and registers two message receivers whose ids end with the retriever id, so only selections
 * carrying that suffix arrive. Each receiver sets VisibleArtifact, then re-posts the message
 * toward its own map control. Dispose unregisters both receivers once.
 */
using System;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmRelatedContainer
{
    public class AlarmRelatedViewItemViewModel : ViewModelBase, IAlarmRelatedViewItemViewModel, IDisposable
    {
        private Guid _mapViewControlWindowId;
        private Guid _gisMapViewControlWindowId;
        private bool _disposed;

        private object _alarmSelectedMapReceiver;
        private object _alarmSelectedSmartMapReceiver;

        private AlarmRelated _visibleArtifact;

        public AlarmRelated VisibleArtifact
        {
            get => _visibleArtifact;
            set
            {
                _visibleArtifact = value;
                // This is raised on every set, even when the value is the same. The receivers
                // compare first, so repeated selections of the same kind do not raise it again.
                OnPropertyChanged(nameof(VisibleArtifact));
            }
        }

        public AlarmRelatedViewItemViewModel()
        {
            VisibleArtifact = AlarmRelated.None;
        }

        public void Init(string retrieverMessageId, Guid mapViewControlWindowId, Guid gisMapViewControlWindowId)
        {
            _mapViewControlWindowId = mapViewControlWindowId;
            _gisMapViewControlWindowId = gisMapViewControlWindowId;

            //init receivers
            var alarmSelectedMapFilter = new MessageIdFilter(
                "AlarmList.ObjectSelected.Map" + retrieverMessageId);

            _alarmSelectedMapReceiver = EnvironmentManager.Instance.RegisterReceiver(AlarmSelectedMapReceiver,
                alarmSelectedMapFilter);

            var alarmSelectedSmartMapFilter = new MessageIdFilter(
                "AlarmList.ObjectSelected.SmartMap" + retrieverMessageId);

            _alarmSelectedSmartMapReceiver = EnvironmentManager.Instance.RegisterReceiver(AlarmSelectedSmartMapReceiver,
                alarmSelectedSmartMapFilter);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes a second Dispose a no-op. If Init never ran, both receiver handles
            // are null and UnRegisterReceiver skips them.
            if (!_disposed && disposing)
            {
                UnRegisterReceiver(_alarmSelectedMapReceiver);
                UnRegisterReceiver(_alarmSelectedSmartMapReceiver);

                _disposed = true;
            }
        }

        private static void UnRegisterReceiver(object receiverId)
        {
            if (receiverId != null)
            {
                EnvironmentManager.Instance.UnRegisterReceiver(receiverId);
            }
        }

        private object AlarmSelectedSmartMapReceiver(Message message, FQID destination, FQID sender)
        {
            if (VisibleArtifact != AlarmRelated.GisMap)
            {
                VisibleArtifact = AlarmRelated.GisMap;
            }
            
            // The incoming data object itself is given the smart map control's window id and
            // posted under the standard navigate message, so that smart map control is the target.
            if (message.Data is SmartMapNavigateToDeviceData data)
            {
                data.UniqueSmartMapIdentifier = _gisMapViewControlWindowId;

                EnvironmentManager.Instance.PostMessage(new Message(MessageId.SmartClient.SmartMapNavigateToDevice)
                {
                    Data = data
                });
            }

            return null;
        }

        private object AlarmSelectedMapReceiver(Message message, FQID destination, FQID sender)
        {
            if (VisibleArtifact != AlarmRelated.Map)
            {
                VisibleArtifact = AlarmRelated.Map;
            }
            
            // The message is re-posted with the map control's window id appended to the same
            // prefix and carries the incoming data object unchanged.
            EnvironmentManager.Instance.PostMessage(new Message($"AlarmList.ObjectSelected.Map{_mapViewControlWindowId}")
            {
                Data = message.Data
            });

            return null;
        }
    }
}
