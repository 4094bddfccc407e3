/*
 * Event arguments that pair a device's new PtzSessionState with its previous one.
 */
using System;

namespace VideoOS.Recorder
{
    internal sealed class PtzSessionStateChangedEventArgs : StateChangedEventArgs
    {
        private PtzSessionState _state;
        private PtzSessionState _oldState;

        /// <summary>
        /// The second base argument is true exactly when an old state is supplied, so a first
        /// notification with a null oldState passes false.
        /// </summary>
        public PtzSessionStateChangedEventArgs(Guid deviceID, PtzSessionState state, PtzSessionState oldState) : base(deviceID, oldState != null)
        {
            _state = state;
            _oldState = oldState;
        }

        public Guid DeviceID
        {
            get { return Id; }
        }

        public PtzSessionState State
        {
            set { _state = value; }
            get { return _state; }
        }

        public PtzSessionState OldState
        {
            set { _oldState = value; }
            get { return _oldState; }
        }
    }
}
