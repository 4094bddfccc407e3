/*
 * Keeps an identifier that a supplied factory replaces with a fresh value on each OnChange.
 * Holders can detect a change by comparing an Id they saved with the current one, and StateGuid
 * uses new GUIDs as that factory.
 */
using System;

namespace VideoOS.Mobile.Portable.Utilities
{
    public class StateId<TId> : IStateId<TId>
    {
        private TId _changesStateId;
        private readonly Func<TId> _creator;

        private readonly object _changesStateIdLocker = new object();

        public StateId(TId stateId, Func<TId> creator)
        {
            _changesStateId = stateId;
            _creator = creator;
        }

        public StateId(Func<TId> creator) : this(creator(), creator)
        {
        }

        public TId Id
        {
            get
            {
                // The lock keeps a read from interleaving with the replacement in OnChange.
                lock (_changesStateIdLocker)
                {
                    return _changesStateId;
                }
            }
        }

        public void OnChange()
        {
            lock (_changesStateIdLocker)
            {
                _changesStateId = _creator.Invoke();
            }
        }
    }

    public class StateGuid : StateId<Guid>
    {
        public StateGuid(Guid stateId)
            : base(stateId, Guid.NewGuid)
        {
        }

        public StateGuid()
            : this(Guid.NewGuid())
        {
        }
    }
}
