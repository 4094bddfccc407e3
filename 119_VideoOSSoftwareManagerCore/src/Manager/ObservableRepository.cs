/*
 * Pairs a repository ID with the observers the manager attaches to the task it starts in
 * GetPackages. As with hosts, each constructor chains to the one that creates the empty list, and
 * Observers hands out a fresh array, so callers cannot alter the list through it.
 */
using System;
using System.Collections.Generic;
using VideoOS.SoftwareManager.Core.Observer;

namespace VideoOS.SoftwareManager.Core.Manager
{
    public class ObservableRepository
    {
        public Guid _repositoryID;
        public List<Observer.Observer> _observers;

        public ObservableRepository(Guid repositoryID)
        {
            _repositoryID = repositoryID;
            _observers = new List<Observer.Observer>();
        }

        public ObservableRepository(Guid repositoryID, Observer.Observer observer)
            : this(repositoryID)
        {
            _observers.Add(observer);
        }

        public ObservableRepository(Guid repositoryID, Observer.Observer[] observers)
            : this(repositoryID)
        {
            _observers.AddRange(observers);
        }

        public virtual Observer.Observer[] Observers
        {
            get { return _observers.ToArray(); }
        }

        public virtual Guid RepositoryID
        {
            get { return _repositoryID; }
        }
    }
}
