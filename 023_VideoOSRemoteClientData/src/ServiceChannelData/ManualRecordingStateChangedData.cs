/*
 * Reports a device's new manual recording state, with the device id as Id and Action always
 * Updated; the state has a public setter and can change after construction.
 */
using System;

namespace VideoOS.RemoteClient.Data.ServiceChannelData
{
    public class ManualRecordingStateChangedData : BaseChangedData
    {
        public ManualRecordingState ManualRecordingState { get; set; }

        public ManualRecordingStateChangedData(Guid deviceId, ManualRecordingState manualRecordingState) : base(deviceId, Action.Updated)
        {
            ManualRecordingState = manualRecordingState;
        }
    }
}
