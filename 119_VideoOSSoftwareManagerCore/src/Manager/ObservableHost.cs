/*
 * Carries a host ID together with the observers the manager attaches to every task it queues for
 * that host. All constructors chain to the one that creates the empty list, and Observers returns
 * a new array on each call, so changing that array leaves the list untouched.
 */
using System;
using System.Collections.Generic;
using VideoOS.SoftwareManager.Core.Observer;

namespace VideoOS.SoftwareManager.Core.Manager
{
    public class ObservableHost
    {
        public Guid _hostID;
        public List<Observer.Observer> _observers;

        public ObservableHost(Guid hostID)
        {
            _hostID = hostID;
            _observers = new List<Observer.Observer>();
        }

        public ObservableHost(Guid hostID, Observer.Observer observer)
            : this(hostID)
        {
            _observers.Add(observer);
        }

        public ObservableHost(Guid hostID, Observer.Observer[] observers)
            : this(hostID)
        {
            _observers.AddRange(observers);
        }

        public virtual Guid HostID
        {
            get { return _hostID; }
        }

        public virtual Observer.Observer[] Observers
        {
            get { return _observers.ToArray(); }
        } 
    }
}
