/*
 * Carries the new idle state to OnIdleStateChanged handlers, and the value cannot change after
 * construction.
 */
namespace VideoOS.RemoteClient.Application.Controllers
{
    using System;

    public class IdleStateEventArgs : EventArgs
    {
        private readonly IdleController.IdleState _idleState;

        public IdleStateEventArgs(IdleController.IdleState idleState)
        {
            _idleState = idleState;
        }

        public IdleController.IdleState IdleState
        {
            get { return _idleState; }
        }
    }
}
