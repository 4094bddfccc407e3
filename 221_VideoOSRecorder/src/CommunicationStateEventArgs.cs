/*
 * Event data that reports a communication object's connection state and attach state together,
 * plus a flag saying whether the server restarted; all three are fixed at construction.
 */
using System;

namespace VideoOS.Recorder
{
    public sealed class CommunicationStateEventArgs : EventArgs
    {
        public ServerConnectionState ConnectionState { get; private set; }

        public AttachState AttachState { get; private set; }

        public bool ServerRestarted { get; private set; }

        public CommunicationStateEventArgs(ServerConnectionState connectionState, AttachState attachState, bool serverRestarted)
        {
            ConnectionState = connectionState;
            AttachState = attachState;
            ServerRestarted = serverRestarted;
        }
    }
}
