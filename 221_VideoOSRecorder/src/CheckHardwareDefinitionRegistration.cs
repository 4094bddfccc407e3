using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Common.Integration.Command;
using VideoOS.Recorder.ObjectModel;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Collects hardware and device ids whose definition check failed or was requested, and runs
    /// the checks when the timer fires.
    /// </summary>
    internal static class CheckHardwareDefinitionRegistration
    {
        private static object sync = new object();

        /// <summary>
        /// Id's of all hardware that should have their definition checked.
        /// </summary>
        private static HashSet<Guid> hardwareIds = new HashSet<Guid>();

        /// <summary>
        /// Id's of all devices to have their definitions checked.
        /// The device id's will be replaced by hardware id's when the check is run.
        /// </summary>
        private static HashSet<Guid> deviceIds = new HashSet<Guid>();

        /// <summary>
        /// Stops a second timer callback from starting a run while one is still in progress; it is
        /// set and tested under sync and cleared in finally.
        /// </summary>
        private static volatile bool checkInProgress = false;

        internal static void RegisterHardwareForCheck(Guid hardwareId)
        {
            lock (sync)
            {
                hardwareIds.Add(hardwareId);
            }
        }

        internal static void RegisterDeviceIdForCheck(Guid deviceId)
        {
            lock (sync)
            {
                deviceIds.Add(deviceId);
            }
        }

        /// <summary>
        /// Swaps out both sets under the lock, so ids registered during a run go into fresh sets
        /// and wait for the next tick.
        /// </summary>
        internal static void DoCheckFromTimer(object state)
        {
            HashSet<Guid> hardwareIdsToUseInCheck;
            HashSet<Guid> deviceIdsToUseInCheck;
            lock (sync)
            {
                // Return if there is no work to do
                if (checkInProgress || ((hardwareIds.Count == 0) && (deviceIds.Count == 0)))
                {
                    return;
                }

                checkInProgress = true;

                hardwareIdsToUseInCheck = hardwareIds;
                hardwareIds = new HashSet<Guid>();

                deviceIdsToUseInCheck = deviceIds;
                deviceIds = new HashSet<Guid>();
            }

            // Convert device ids to hardware ids.
            // This must not be made inside "lock (sync)" clause - the services hold on to one lock when listening for configuration changes.
            // If the same thread here gets a lock of the hardwareIdsSync in the device provider and 
            // that lock is held on to whilst the configuration change listener requests "device" object from the device provider to send new object to the clients,
            // there can be a deadlock.
            foreach (Guid deviceId in deviceIdsToUseInCheck)
            {
                IDevice device = Recorder.Instance.Engine.DriverManager.GetDevice(deviceId);
                if (device == null)
                {
                    Recorder.Instance.Logger.LogWarning("Device was null while preparing CheckHardwareDefinitionCommand for the device. DeviceId: {0}", deviceId);
                    continue;
                }

                // Several devices on the same hardware collapse to one id, so each hardware is
                // checked once per run.
                hardwareIdsToUseInCheck.Add(device.Hardware.Id);
            }

            // Do not access any locks when "sync" lock is held, since a deadlock can accur then.
            // Since the services holds on to a lock when listening for configuration changes, and if it access "sync", 
            // then there can be a deadlock when we here access the device since the device provider may at the same time be waiting for 
            // the config change service to release its lock.

            try
            {
                // Run check
                foreach (Guid hardwareId in hardwareIdsToUseInCheck)
                {
                    // Runs synchronously and discards responses; a hardware that fails again
                    // registers itself anew through the handler.
                    CommandProcessor.ProcessSync(new CheckHardwareDefinitionCommand(hardwareId), Recorder.Instance.RecorderCallContextInfo, new NullResponseSink());
                }
            }
            finally
            {
                // Done with check
                checkInProgress = false;
            }
        }
    }
}
