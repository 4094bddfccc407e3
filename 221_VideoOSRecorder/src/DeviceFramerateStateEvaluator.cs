/*
 * Applies the live framerate chosen by the shared request stack to a device by queuing
 * asynchronous framerate-update commands. When the winning request carries a different framerate,
 * a command with that rate is sent. When no request remains, a command with the flag set and a
 * rate of 0 is sent. A repeated identical framerate sends nothing.
 */
using System;
using System.Diagnostics;

using Microsoft.Extensions.Logging;
using VideoOS.Platform;
using VideoOS.Recorder;

using VideoOS.Common.Integration.Command;

namespace VideoOS.Recorder
{
    internal sealed class DeviceFramerateStateEvaluator : FramerateStateEvaluatorBase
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
                return DeviceStateManager.FramerateType.Live;
            }
        }

        public DeviceFramerateStateEvaluator(Recorder recorder, Guid deviceId)
            : base(recorder, deviceId)
        {
        }

        protected override void OnStartStopStateChanged(IDeviceState originalState, IDeviceState newState)
        {
            // newState is null, or not a FramerateState, when no request is left; that case takes
            // the else branch.
            _requestedState = newState as FramerateState;

            if (_requestedState != null)
            {
                if ((_activeState == null) || _activeState.IsChangeRequired(_requestedState))
                {
                    CommandProcessor.ProcessAsync(new DeviceUpdateFramerateCommand(DeviceID, false, _requestedState.Framerate), Recorder.Instance.RecorderCallContextInfo, CommandProcessor.NullResponseSink);
                    // Recorded as soon as the command is queued, not when it completes.
                    _activeState = _requestedState;
                }
            }
            else
            {
                if (_activeState != null)
                {
                    // Sent only if a framerate was applied before, so an empty stack on a device
                    // that was never changed queues nothing.
                    CommandProcessor.ProcessAsync(new DeviceUpdateFramerateCommand(DeviceID, true, 0), Recorder.Instance.RecorderCallContextInfo, CommandProcessor.NullResponseSink);
                    _activeState = null;
                }
            }
        }
    }
}
