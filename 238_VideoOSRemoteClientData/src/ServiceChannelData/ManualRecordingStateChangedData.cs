/*
 * Carries a device's new manual recording state, tagged Action.Updated. Unlike the other records,
 * the state can be set again after construction.
 */
using System;

namespace VideoOS.RemoteClient.Data.ServiceChannelData
{
    public class ManualRecordingStateChangedData : BaseChangedData
    {
        public ManualRecordingState ManualRecordingState { get; set; }

        public ManualRecordingStateChangedData(Guid deviceId, ManualRecordingState manualRecordingState)
            : base(deviceId, Action.Updated)
        {
            ManualRecordingState = manualRecordingState;
        }
    }
}
