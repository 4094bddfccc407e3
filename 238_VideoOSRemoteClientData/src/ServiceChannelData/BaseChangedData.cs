/*
 * Base change record that carries the Id of the changed item, the Action taken and an optional
 * parent Id. All three are fixed by the constructor and can't change later. Because it derives
 * from EventArgs, a record can be passed straight to event handlers.
 */
using System;
using System.Diagnostics;
using System.Globalization;

namespace VideoOS.RemoteClient.Data.ServiceChannelData
{
    [DebuggerDisplay("[{Action}] id: {Id} parent: {Parent}")]
    public class BaseChangedData : EventArgs
    {
        private Guid _id;
        private Action _action;
        /// <summary>
        /// Stays Guid.Empty when the two-argument constructor is used.
        /// </summary>
        private Guid _parentId = Guid.Empty;

        public BaseChangedData(Guid id, Action action)
        {
            _id = id;
            _action = action;
        }

        public BaseChangedData(Guid id, Guid parentId, Action action)
        {
            _id = id;
            _action = action;
            _parentId = parentId;
        }

        public Guid Id
        {
            get { return _id; }
        }

        public Guid ParentId
        {
            get { return _parentId; }
        }

        public Action Action
        {
            get { return _action; }
        }

        public override string ToString()
        {
            // Uses the runtime type name, so a hardware move prints as "[HardwareMovedData] ..."
            // followed by the action, id and parent.
            return String.Format(CultureInfo.CurrentCulture, "[{0}] {1}: id: {2}, parent: {3}", GetType().Name, _action, _id, _parentId);
        }
    }
}
