/*
 * Contract for tracking recording requests per device and per requesting source. Start and stop
 * requests are keyed by a SourceSpecifier and a device id. Stop requests and
 * RegisterRecordingTransactionId both carry a transaction id, and ClearRecordingBySource drops
 * everything for one source.
 */
using System;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Interface for managing recording requests on devices
    /// </summary>
    internal interface IDeviceStateManager
    {
        void RemoveDevice(Guid deviceId);
        void RequestStartDeviceRecording(SourceSpecifier sourceSpecifier, Guid deviceId, DateTime commitTimeStamp);
        void RequestStopDeviceRecording(SourceSpecifier sourceSpecifier, Guid deviceId, Guid transactionId, DateTime endTimeStamp);
        void RegisterRecordingTransactionId(SourceSpecifier sourceSpecifier, Guid deviceId, Guid transactionId);
        void ClearRecordingBySource(SourceSpecifier sourceSpecifier);
    }
}
