/*
 * Disposable component that queries device data distributions by three optional ids and deletes
 * one by recorder and track.
 */
using System;

namespace VideoOS.Server
{
    interface IDeviceDataDistributionComponent : IDisposable
    {
        DeviceDataDistribution[] QueryDeviceDataDistribution(Guid? deviceId, Guid? recorderId, Guid? trackId);
        void DeleteDeviceDataDistribution(Guid recorderId, Guid trackId);
    }
}
