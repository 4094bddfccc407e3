/*
 * Base event data for a single change: the id of the changed item, an optional parent id and the
 * Action performed, all fixed at construction and exposed read-only.
 */
using System;
using System.Diagnostics;
using System.Globalization;

namespace VideoOS.RemoteClient.Data.ServiceChannelData
{
    [DebuggerDisplay("[{Action}] id: {Id} parent: {Parent}")]
    public class BaseChangedData : System.EventArgs
    {
        private Guid _id;
        private Action _action;
        private Guid _parentId;

        public BaseChangedData(Guid id, Action action)
        {
            _id = id;
            _action = action;
            // Without a parent argument, ParentId is Guid.Empty.
            _parentId = Guid.Empty;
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
            // Uses the runtime type name, so an updated view formats as "[ViewChangedData]
            // Updated: id: <id>, parent: <parent>"; CurrentCulture only affects how the arguments
            // are formatted.
            return string.Format(CultureInfo.CurrentCulture, "[{0}] {1}: id: {2}, parent: {3}", GetType().Name, _action, _id, _parentId);
        }
    }
}
