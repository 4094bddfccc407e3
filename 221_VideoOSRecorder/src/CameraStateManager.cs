/*
 * Publishes each camera's state as a single ranked number in a performance counter kept per
 * device. State-change events go through Add into ReadCameraPerformanceCounterAndSetValue, which
 * creates the device's counter on first use and writes the value from GetPriorotizedState.
 * Device-removed events go through Remove, which takes that device's counter out and disposes it.
 * Both paths share one concurrent dictionary keyed by device id, and Dispose empties it and ends
 * both subscriptions.
 */
using System;
using System.Collections.Concurrent;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Recorder.ObjectModel;
using VideoOS.Vms.Utilities.Diagnostics;

namespace VideoOS.Recorder
{
    internal sealed class CameraStateManager : IDisposable
    {
        /// <summary>
        /// It is concurrent because the two subscriptions deliver on task pool threads
        /// independently of each other.
        /// </summary>
        private ConcurrentDictionary<Guid, PerformanceCounterHelper> _devicesStatesPerformanceCounters;
        private IDisposable _subscriptionStateChanged;
        private IDisposable _subscriptionDeviceRemoved;

        public CameraStateManager(IObservable<System.Reactive.EventPattern<DeviceStateChangedEventArgs>> stateChanged, IObservable<System.Reactive.EventPattern<DeviceEventArgs>> cameraRemovedChanged)
        {
            _devicesStatesPerformanceCounters = new ConcurrentDictionary<Guid, PerformanceCounterHelper>();
            // ObserveOn moves handling off the publisher's thread, but within this one
            // subscription notifications still arrive one at a time.
            _subscriptionStateChanged = stateChanged.ObserveOn(TaskPoolScheduler.Default).Subscribe(e => Add(e.EventArgs));
            _subscriptionDeviceRemoved = cameraRemovedChanged.ObserveOn(TaskPoolScheduler.Default).Subscribe(e => Remove(e.EventArgs));
        }

        public void Add(DeviceStateChangedEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException(nameof(e));
            }

            // Events for devices that are not cameras, or with StateChanged false, leave every
            // counter untouched.
            if (RegisteredDeviceType.GetDeviceTypeEnum(e.DeviceType) == DeviceTypeEnum.Camera && e.StateChanged)
            {
                ReadCameraPerformanceCounterAndSetValue(e);
            }
        }

        public void Remove(DeviceEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException(nameof(e));
            }

            // The counter is disposed only if the id was present, so removing a camera that never
            // reported a state change does nothing.
            if (RegisteredDeviceType.GetDeviceTypeEnum(e.Device.DeviceType) == DeviceTypeEnum.Camera && _devicesStatesPerformanceCounters.TryRemove(e.Device.Id, out var pc) && pc != null)
            {
                pc.RemoveInstanceAndDispose();
            }
        }

        private void ReadCameraPerformanceCounterAndSetValue(DeviceStateChangedEventArgs e)
        {
            // The first state for an id creates the counter with that event's device name, and
            // later events only overwrite its value.
            PerformanceCounterHelper counter = _devicesStatesPerformanceCounters.GetOrAdd(e.DeviceID, deviceId => RecorderDevicePerformance.CreateDeviceStatusCounter(e.DeviceName, e.DeviceID));
            long value = GetPriorotizedState(e.State);

            counter.RawValue = value;
        }

        /// <summary>
        /// Ranks the state by the first condition that holds: broken connection 7, unlicensed 6,
        /// write GOP error 5, overflow 4, database repair 3, feed not started 2, started 1, else 0.
        /// For example, an unlicensed camera in overflow gives 6, because licensing is checked
        /// before overflow.
        /// </summary>
        private static long GetPriorotizedState(DeviceState deviceState)
        {
            if (deviceState.IsConnectionBroken)
            {
                return 7;
            }

            if (!deviceState.IsLicensed)
            {
                return 6;
            }

            if (deviceState.IsInWriteGopError)
            {
                return 5;
            }

            if (deviceState.IsInOverflow)
            {
                return 4;
            }

            if (deviceState.IsInDbRepair)
            {
                return 3;
            }

            if (!deviceState.IsFeedStarted)
            {
                return 2;
            }

            if (deviceState.IsStarted)
            {
                return 1;
            }

            return 0;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeCounters(_devicesStatesPerformanceCounters);
                _subscriptionStateChanged?.Dispose();
                _subscriptionDeviceRemoved?.Dispose();
            }
        }

        private static void DisposeCounters(ConcurrentDictionary<Guid, PerformanceCounterHelper> performanceCounters)
        {
            foreach (var item in performanceCounters)
            {
                if (performanceCounters.TryRemove(item.Key, out var pc))
                {
                    pc.RemoveInstanceAndDispose();
                }
            }
        }
    }
}
