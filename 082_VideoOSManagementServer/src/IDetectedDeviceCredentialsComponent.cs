/*
 * Storage operations for detected-device credentials: create, update and delete tagged with a
 * session id, queries for all ids or for records by id, and the detected-device info ids.
 */
using System;

namespace VideoOS.Management.Server
{
    public interface IDetectedDeviceCredentialsComponent : IDisposable
    {
        void UpdateDetectedDeviceCredentialData(DetectedDeviceCredential config, Guid sessionId);
        void CreateDetectedDeviceCredential(DetectedDeviceCredential credential, Guid sessionId);

        void DeleteDetectedDeviceCredential(string configId, Guid sessionId);

        string[] QueryDetectedDeviceCredentialsIds();
        DetectedDeviceCredential[] QueryDetectedDeviceCredentialsByIds(string[] ids);

        string[] QueryDetectedDeviceInfoIds();
    }
}
