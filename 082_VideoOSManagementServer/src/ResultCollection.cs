using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Binds the current row of a reader to an object of type T.
    /// </summary>
    internal abstract class ObjectBinder<T>
    {
        /// <summary>
        /// The reader positioned on the row to bind.
        /// </summary>
        protected DatabaseDataReader Reader { get; private set; }

        protected abstract T Bind();

        internal T Bind(DatabaseDataReader reader)
        {
            Reader = reader;
            return Bind();
        }
    }

    /// <summary>
    /// The objects bound from the rows of one result set.
    /// </summary>
    internal sealed class ListResult<T> : IEnumerable<T>
    {
        internal ListResult(List<T> items)
        {
            Items = items;
        }

        public List<T> Items { get; }

        public IEnumerator<T> GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// The result sets of a stored procedure, read one after the other: AddBinder gives the binder
    /// of each set in order, GetCurrent binds the rows of the current set, NextResult moves on.
    /// </summary>
    internal sealed class ResultCollection
    {
        private readonly DatabaseDataReader _reader;
        private readonly string _storedProcedureName;
        private readonly List<object> _binders = new List<object>();
        private int _current;

        internal ResultCollection(DatabaseDataReader reader, string storedProcedureName, IGeminiRequestContext requestContext)
        {
            _reader = reader;
            _storedProcedureName = storedProcedureName;
            RequestContext = requestContext;
        }

        internal IGeminiRequestContext RequestContext { get; }

        internal void AddBinder<T>(ObjectBinder<T> binder)
        {
            _binders.Add(binder);
        }

        internal ListResult<T> GetCurrent<T>()
        {
            var binder = (_current < _binders.Count ? _binders[_current] : null) as ObjectBinder<T>;
            if (binder == null)
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "{0}: no binder of {1} for result set {2}", _storedProcedureName, typeof(T).Name, _current));
            var items = new List<T>();
            while (_reader.Read())
                items.Add(binder.Bind(_reader));
            return new ListResult<T>(items);
        }

        internal bool NextResult()
        {
            _current++;
            return _reader.NextResult();
        }
    }
}
