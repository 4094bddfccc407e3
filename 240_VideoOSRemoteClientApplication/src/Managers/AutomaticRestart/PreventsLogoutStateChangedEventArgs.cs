/*
 * Event data that carries one read-only flag, PreventsLogout, fixed at construction to the state
 * the raiser passes in.
 */
using System;

namespace VideoOS.RemoteClient.Application.Managers.AutomaticRestart
{
    public class PreventsLogoutStateChangedEventArgs: EventArgs
    {
        public bool PreventsLogout { get; private set; }

        public PreventsLogoutStateChangedEventArgs(bool newState)
        {
            PreventsLogout = newState;
        }
    }
}
