/*
 * Applies the recording framerate chosen by the shared request stack directly to the started
 * device's media database consumers. It sets the winning framerate, or resets it when no request
 * remains. Unlike the live variant, it calls the device synchronously and only when the device is
 * currently started.
 */
using System;
using System.Diagnostics;

using Microsoft.Extensions.Logging;
using VideoOS.Platform;
using VideoOS.Recorder;

namespace VideoOS.Recorder
{
    internal sealed class DeviceRecordingFramerateStateEvaluator : FramerateStateEvaluatorBase
    {
        #region Private Fields

        private FramerateState _activeState;
        private FramerateState _requestedState;

        #endregion

        protected override DeviceStateManager.FramerateType FramerateType
        {
            [DebuggerStepThrough]
            get
            {
                return DeviceStateManager.FramerateType.Recording;
            }
        }

        public DeviceRecordingFramerateStateEvaluator(Recorder recorder, Guid deviceId)
            : base(recorder, deviceId)
        {
        }

        protected override void OnStartStopStateChanged(IDeviceState originalState, IDeviceState newState)
        {
            _requestedState = newState as FramerateState;

            if (_requestedState != null)
            {
                if ((_activeState == null) || _activeState.IsChangeRequired(_requestedState))
                {
                    // Example: with 10 active and 15 requested, IsChangeRequired is true and 15 is
                    // applied. A new request for 10 while 10 is active does nothing.
                    ObjectModel.Device device = Recorder.Engine.DriverManager.GetStartedDevice(DeviceID);
                    if (device != null)
                    {
                        device.MediaDbConsumers.SetFramerate(_requestedState.Framerate);
                    }
                    // Updated even when no started device was found, so a later request for the
                    // same framerate is not applied again.
                    _activeState = _requestedState;
                }
            }
            else
            {
                if (_activeState != null)
                {
                    ObjectModel.Device device = Recorder.Engine.DriverManager.GetStartedDevice(DeviceID);
                    if (device != null)
                    {
                        device.MediaDbConsumers.ResetFramerate();
                    }
                    // Cleared even without a started device, so the next request counts as a
                    // change and is applied.
                    _activeState = null;
                }
            }
        }
    }
}
