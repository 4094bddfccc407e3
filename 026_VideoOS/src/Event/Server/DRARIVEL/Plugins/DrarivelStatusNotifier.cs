using System;

namespace VideoOS.Event.Server.DRARIVEL.Plugins
{
    /// <summary>
    /// Raised when the platform environment of the event server has started or stopped; the map
    /// plug-in manager and the event retention configuration wait for the start.
    /// </summary>
    public interface IDrarivelStatusEventReceiver
    {
        event EventHandler DrarivelStartedEvent;

        event EventHandler DrarivelStoppedEvent;
    }

    /// <summary>
    /// Announces the start and stop of the platform environment (the environment manager does).
    /// </summary>
    public interface IDrarivelStatusEventSender
    {
        void FireDrarivelStartedEvent();

        void FireDrarivelStoppedEvent();
    }

    /// <summary>
    /// Passes the environment manager's start and stop on to those that wait for them.
    /// </summary>
    internal class DrarivelStatusNotifier : IDrarivelStatusEventReceiver, IDrarivelStatusEventSender
    {
        public event EventHandler DrarivelStartedEvent;

        public event EventHandler DrarivelStoppedEvent;

        public void FireDrarivelStartedEvent()
        {
            DrarivelStartedEvent?.Invoke(this, EventArgs.Empty);
        }

        public void FireDrarivelStoppedEvent()
        {
            DrarivelStoppedEvent?.Invoke(this, EventArgs.Empty);
        }
    }
}
