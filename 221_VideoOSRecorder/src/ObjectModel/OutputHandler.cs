using System;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Drivers;

namespace VideoOS.Recorder.ObjectModel
{
    /// <summary>
    /// This class contains the output handler for devices that are of an output device type, i.e.
    /// devices implementing the VideoOS.Common.Integration.Drivers.IOutputDevice interface.
    /// </summary>
    internal sealed class OutputHandler
    {
        private Device device;

        public OutputHandler(Device device)
        {
            this.device = device;
        }

        /// <summary>
        /// Indicates whether the driver per se supports that the external event source
        /// may be triggered via the output device, @see IDriverDevice.
        /// </summary>
        public bool TriggerSupported
        {
            get
            {
                // Checks run under InternalDeviceSync so the driver cannot be unloaded or swapped
                // between the null test and its use.
                lock (device.InternalDeviceSync)
                {
                    if (device.InternalDevice == null)
                        throw new DriverNotLoadedException("The property 'InternalDevice' was null");
                    IOutputDevice outputDev = device.InternalDevice as IOutputDevice;
                    // A loaded driver that is not an output device reports false instead of
                    // throwing; only a missing driver throws.
                    if (outputDev == null)
                        return false;
                    return outputDev.TriggerSupported;
                }
            }
        }

        /// <summary>
        /// Indicates whether state configuration is supported, @see IDriverDevice.
        /// </summary>
        public bool SetStateSupported
        {
            get
            {
                lock (device.InternalDeviceSync)
                {
                    if (device.InternalDevice == null)
                        throw new DriverNotLoadedException("The property 'InternalDevice' was null");
                    IOutputDevice outputDev = device.InternalDevice as IOutputDevice;
                    if (outputDev == null)
                        return false;
                    return outputDev.SetStateSupported;
                }
            }
        }

        /// <summary>
        /// Triggers the external event source connected to the output device. If the external event source
        /// is configured as a monostable device, the effect is that of a mono-pulsed signal (typically
        /// configured to 250 milliseconds). If it is configured as a bistable device, a bistable signal is
        /// obtained.
        /// </summary>
        public void Trigger()
        {
            // Zero means no duration, so the driver's own default trigger is used.
            Trigger(0);
        }

        /// <summary>
        /// Triggers the external event source connected to the output device as a monostable device for the specified
        /// duration. A bistable signal is thus also obtained across the specified duration period, after which it is 
        /// reset to the non-triggered state.
        /// </summary>
        /// <param name="durationMilliseconds">
        /// The duration for which the external event source is triggered, in milliseconds.
        /// </param>
        public void Trigger(long durationMilliseconds)
        {
            // Read-only hardware throws before the lock is taken.
            device.Hardware.ThrowIfReadOnly();
            lock (device.InternalDeviceSync)
            {
                if (device.InternalDevice == null)
                    throw new DriverNotLoadedException("The property 'InternalDevice' was null");
                IOutputDevice outputDev = device.InternalDevice as IOutputDevice;
                if (outputDev == null)
                    throw new InvalidOperationException("The OutputHandler does not contain a device of the type IOutputDevice");
                if (!outputDev.TriggerSupported)
                    throw new NotSupportedException("The device does not support triggering.");
                // Zero or a negative duration falls back to the parameterless driver trigger
                // instead of being passed on.
                if (durationMilliseconds <= 0)
                    outputDev.Trigger();
                else
                    outputDev.Trigger(durationMilliseconds);
            }
        }

        /// <summary>
        /// Configures the external event source connected to the output device.
        /// </summary>
        /// <param name="state">The next state.</param>
        public void SetState(IOState state)
        {
            device.Hardware.ThrowIfReadOnly();
            // A broken connection makes this return silently without touching the driver, whereas
            // Trigger has no such check and would proceed.
            if (device.IsConnectionBroken)
                return;
            lock (device.InternalDeviceSync)
            {
                if (device.InternalDevice == null)
                    throw new DriverNotLoadedException("The property 'InternalDevice' was null");
                IOutputDevice outputDev = device.InternalDevice as IOutputDevice;
                if (outputDev == null)
                    throw new InvalidOperationException("The OutputHandler does not contain a device of the type IOutputDevice");
                if (!outputDev.SetStateSupported)
                    throw new NotSupportedException("The device does not support setting the state.");
                outputDev.State = state;
            }
        }
    }
}
