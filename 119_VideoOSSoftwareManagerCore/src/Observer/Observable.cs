using System;
using System.Collections.Generic;
using VideoOS.SoftwareManager.Core.Utils;

namespace VideoOS.SoftwareManager.Core.Observer
{
    // Interface for a class whose objects an Observer will monitor, called the "Subject" or the "Observable" here
    public class Observable
    {
        // List of Observers to be notified of changes
        protected List<Observer> _observers;

        // Initialize with empty list
        public Observable()
        {
            _observers = new List<Observer>();
        }

        // How an Observer adds itself to the list
        public virtual void AttachObserver(Observer observer)
        {
            // Each list operation locks the list itself, so attach, detach and notify never run
            // over the list at the same moment.
            lock (_observers)
            {
                // Duplicates are kept, so an observer attached twice is notified twice; Remove
                // takes out only one occurrence.
                _observers.Add(observer);
            }
        }

        // How an Observer removes itself from the list
        public virtual void DetachObserver(Observer observer)
        {
            lock (_observers)
            {
                _observers.Remove(observer);
            }
        }

        // Method for the Subject to notify all Observers
        public virtual void NotifyObservers()
        {
            // The lock is held across every callback, so an observer that attaches or detaches
            // from another thread during Update blocks until notification ends.
            lock (_observers)
            {
                foreach (Observer observer in _observers.ToArray())
                {
                    // A failing observer is caught per observer so the rest are still notified;
                    // the exception is logged only when audit logging is enabled, otherwise
                    // dropped.
                    try
                    {
                        observer.Update(this);
                    }
                    catch (Exception observerException)
                    {
                        if (Constants.AUDITLOG_ENABLED)
                        {
                            Utils.Utils.TaskLog.ObserverException("TOKEN", GetType().ToString(), GetType().ToString(), "", "", DateTime.Now, observerException.Message, observerException.StackTrace);
                        }
                    }
                }
            }
        }
    }
}
