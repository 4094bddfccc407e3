/*
 * Acknowledges alarms on a map device or access control unit by posting a "Map.AlarmAcknowledge"
 * message through the platform environment. Before posting, it registers the message id in the
 * environment's id list if the list lacks it.
 */
using System;

using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using VideoOS.RemoteClient.GisMapData.MapItems.AccessControl;

namespace VideoOS.RemoteClient.GisMapData.MapItems.Alarms
{
    public class AlarmInteraction : IAlarmInteraction
    {
        #region IAlarmInteraction

        public void Acknowledge(DeviceMapItem device)
        {
            // The FQID carries only the server and the device id, with empty parent and object ids
            // and no folder type.
            var deviceFQID = new FQID(device.ServerId, Guid.Empty, device.DeviceId, FolderType.No, Guid.Empty);
            var message = new Message("Map.AlarmAcknowledge");

            // The check keeps the id list free of duplicates when Acknowledge is called
            // repeatedly.
            if (!EnvironmentManager.Instance.MessageIdList.Contains(message.MessageId))
            {
                EnvironmentManager.Instance.MessageIdList.Add(message.MessageId);
            }
            EnvironmentManager.Instance.PostMessage(message, deviceFQID, null);
        }

        public void Acknowledge(AccessControlUnitMapItem acUnit)
        {
            // Built the same way as the device case, using the access control unit id instead.
            var acUnitFQID = new FQID(acUnit.ServerId, Guid.Empty, acUnit.AcUnitId, FolderType.No, Guid.Empty);
            var message = new Message("Map.AlarmAcknowledge");

            if (!EnvironmentManager.Instance.MessageIdList.Contains(message.MessageId))
            {
                EnvironmentManager.Instance.MessageIdList.Add(message.MessageId);
            }
            EnvironmentManager.Instance.PostMessage(message, acUnitFQID, null);
        }

        #endregion
    }
}
