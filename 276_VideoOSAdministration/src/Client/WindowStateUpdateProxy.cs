using System.Collections.Generic;

namespace VideoOS.Administration.Client
{
    /// <summary>
    /// Proxy for implementing a communication between the Form Main and its plugins.
    /// </summary>
    public class WindowStateUpdateProxy
    {
        private List<IWindowStateObserver> _observers;
        private bool _isFormMainMinimized;


        /// <summary>
        /// Creates a new instance of the WindowStateUpdateProxy class
        /// </summary>
        public WindowStateUpdateProxy()
        {
            this._observers = new List<IWindowStateObserver>();
        }

        /// <summary>
        /// Store and notify observers if the state of the window has changed.
        /// Observers must attach to the proxy otherwise they won't receive the event.
        /// </summary>
        public bool IsMinimized
        {
            get { return this._isFormMainMinimized; }
            set
            {
                this._isFormMainMinimized = value;
                // Observers are notified on every assignment, even when the value is unchanged.
                this.Notify();
            }
        }

        /// <summary>
        /// Attach a new observed
        /// </summary>
        /// <param name="observer">Object that will observe form's state change</param>
        public void Attach(IWindowStateObserver observer)
        {
            // A second Attach of the same observer is ignored, so each observer gets one call per
            // change.
            if ( !this._observers.Contains(observer))
            {
                this._observers.Add(observer);
            }
        }

        /// <summary>
        /// Remove an Observer
        /// </summary>
        /// <param name="observer">Observer to remove from the list</param>
        public void Detach( IWindowStateObserver observer)
        {
            if (this._observers.Contains(observer))
            {
                this._observers.Remove(observer);
            }
        }

        /// <summary>
        /// Notify all the observers
        /// </summary>
        private void Notify()
        {
            // Iterates the live list; an observer that attaches or detaches from inside
            // StateChanged makes this loop throw InvalidOperationException.
            foreach(IWindowStateObserver observer in this._observers)
            {
                observer.StateChanged(this.IsMinimized);
            }
        }
    }
}
