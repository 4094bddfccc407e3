using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Installer.Core.Observer
{
    /// <summary>
    /// Observable is the subject in the observer pattern
    /// See http://en.wikipedia.org/wiki/Observer_pattern
    /// </summary>
    public class Observable
    {
        private List<Observer> _observers;

        /// <summary>
        /// Initializes a new instance of the <see cref="Observable"/> class.
        /// </summary>
        public Observable()
        {
            _observers = new List<Observer>();
        }

        /// <summary>
        /// Adds the specified observer.
        /// </summary>
        /// <param name="observer">The observer.</param>
        public virtual void AttachObserver(Observer observer)
        {
            lock (_observers)
            {
                _observers.Add(observer);
            }
        }

        /// <summary>
        /// Removes the specified observer.
        /// </summary>
        /// <param name="observer">The observer.</param>
        public virtual void DetachObserver(Observer observer)
        {
            lock (_observers)
            {
                _observers.Remove(observer);
            }
        }

        /// <summary>
        /// Notifies all observers that my state has been updated.
        /// Each subclass of Observable should provide
        /// a concrete notify method.
        /// </summary>
        public virtual void NotifyObservers()
        {

            // The list stays locked for the whole round of Update calls, so an observer that
            // attaches or detaches from another thread waits until notification ends.
            lock (_observers)
            {
                foreach (Observer observer in _observers.ToArray())
                {
                    // An exception from one observer is swallowed, so the rest are still notified
                    // and the caller never sees the failure.
                    try
                    {
                        // Tell each observer that I have changed.
                        observer.Update(this);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
    }
}
