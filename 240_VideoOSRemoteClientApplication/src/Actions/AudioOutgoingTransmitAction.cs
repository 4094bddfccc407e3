/*
 * Tells a press-and-hold from a short click on a push-to-speak button. Start moves the action to a
 * pending state, and a pool thread waits 200 ms for a release pulse; with no pulse, outgoing audio
 * is started on the UI thread. Stop either cancels the pending start or ends the transmission. The
 * volatile state field is shared by the calling, pool and UI threads.
 */
using System;
using System.Reflection;
using System.Threading;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Action to indicate the start and end of a user pressing a push-to-speak button
    /// </summary>
    public class AudioOutgoingTransmitAction : DoubleActionBase, IOverlayButtonCapability
    {
        #region IAction Interface

        public override Guid Id => new Guid("6DF0A15F-CFDA-4eba-A3C9-71B47E3955D8");

        public override IActionGroup Group => ActionGroupManager.ApplicationGroup;

        protected static VideoOSIconSourceBase _actionIcon = null;

        public override VideoOSIconSourceBase IconSource
        {
            get
            {
                if (_actionIcon == null)
                    _actionIcon = new VideoOSIconUriSource() {Uri = new Uri(@"pack://application:,,,/VideoOS.RemoteClient.Application;component/Actions/resources/icn16x16_single_Speaker.png")};
                return _actionIcon;
            }
        }

        public override bool ApiVisible => false;

        public override bool PluginLicenseOk => true;

        public override MethodInfo MethodInfo => GetType().GetMethod("OutgoingAudioStart");

        public override MethodInfo MethodInfo2 => GetType().GetMethod("OutgoingAudioStop");

        #endregion IAction Interface

        #region IOverlayButtonCapability Interface

        #region Private fields

        private enum TransmitState
        {
            Idle,
            TransmitPending,
            Transmitting
        }

        /// <summary>
        /// Volatile so that each thread reads the latest state without taking the monitor.
        /// </summary>
        private volatile TransmitState _transmitState = TransmitState.Idle;

        private object _transmitMonitor = new object();

        #endregion Private fields

        /// <summary>
        /// Indicate the user pressed a push-to-speak button, start audio transmission
        /// </summary>
        public void OutgoingAudioStart()
        {
            // Start calls made while pending or transmitting are ignored, so one press queues only
            // one waiter.
            if (_transmitState == TransmitState.Idle)
            {
                _transmitState = TransmitState.TransmitPending;
                ThreadPool.QueueUserWorkItem(
                    _ =>
                    {
                        bool pulsed;
                        lock (_transmitMonitor)
                        {
                            // True when stop pulsed within 200 ms, which means a click. False on
                            // timeout, which is taken to mean the button is still held.
                            pulsed = Monitor.Wait(_transmitMonitor, 200);
                        }
                        if (!pulsed)
                        {
                            // Pulse not received during timeout so assume mouse is being held Down and start transmission
                            System.Windows.Application.Current.Dispatcher.Invoke(OutgoingAudioTransmissionStartOnUI);
                        }
                    }
                    , null);
            }
        }

        private void OutgoingAudioTransmissionStartOnUI()
        {
            // Rechecked here because stop can arrive after the timeout but before the UI runs this
            // method. Stop can also pulse before the waiter has entered Wait, in which case the
            // pulse is lost. In both cases the state is already Idle, so nothing starts.
            if (_transmitState == TransmitState.TransmitPending)
            {
                _transmitState = TransmitState.Transmitting;
                ControllerManager.AudioController.OutgoingAudioTransmissionStart();
            }
        }

        /// <summary>
        /// Indicate the user released the push-to-speak button, stop audio transmission
        /// </summary>
        public void OutgoingAudioStop()
        {
            if (_transmitState == TransmitState.TransmitPending)
            {
                _transmitState = TransmitState.Idle;
                // Pulse any ON-CLICK controls that are waiting for an ON-HOLD indication
                lock (_transmitMonitor)
                {
                    Monitor.Pulse(_transmitMonitor);
                }
            }
            else if (_transmitState == TransmitState.Transmitting)
            {
                ControllerManager.AudioController.OutgoingAudioTransmissionStop();
            }

            // Every path ends Idle, so a stop with no prior start has no effect.
            _transmitState = TransmitState.Idle;
        }

        #endregion IOverlayButtonCapability Interface
    }
}
