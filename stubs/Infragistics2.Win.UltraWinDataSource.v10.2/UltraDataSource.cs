// Stand-in for Infragistics.Win.UltraWinDataSource.UltraDataSource: rows of values under the
// columns of its band, kept in a DataTable, which a grid binds to (a column's DataType and
// DefaultValue give the table's, AllowDBNull and ReadOnly too; a cell left empty holds DBNull). While
// binding notifications are suspended the table loads its data without notifying the grid.
// A cell that holds no data (a row added by SetCount) is asked for through CellDataRequested each
// time the grid reads it; data given with CacheData is kept in the row.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

namespace Infragistics.Win.UltraWinDataSource
{
    public class UltraDataSource : Component, IListSource, ISupportInitialize
    {
        private readonly DataTable _table = new DataTable();

        public UltraDataSource()
        {
            Band = new UltraDataBand(_table);
            Rows = new UltraDataRowsCollection(_table);
            _view = new RequestingDataView(this, _table);
        }

        private readonly RequestingDataView _view;

        /// <summary>Asks for the data of a cell that holds none.</summary>
        public event CellDataRequestedEventHandler CellDataRequested;

        /// <summary>The cell's data: that of the row, else that which CellDataRequested gives (kept in the row with CacheData).</summary>
        private object GetCellData(DataRow row, DataColumn dataColumn)
        {
            object value = row[dataColumn];
            if (value != DBNull.Value || CellDataRequested == null)
                return value;
            var args = new CellDataRequestedEventArgs(new UltraDataRow(row), Band.Columns.Find(dataColumn.ColumnName));
            CellDataRequested(this, args);
            if (args.Data == null)
                return value;
            if (args.CacheData && !dataColumn.ReadOnly)
                row[dataColumn] = args.Data;
            return args.Data;
        }

        /// <summary>The table's view, whose properties read a cell through GetCellData.</summary>
        private class RequestingDataView : DataView, ITypedList
        {
            private readonly UltraDataSource _source;

            internal RequestingDataView(UltraDataSource source, DataTable table) : base(table)
            {
                _source = source;
            }

            string ITypedList.GetListName(PropertyDescriptor[] listAccessors) => Table.TableName;

            PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors)
            {
                var properties = new List<PropertyDescriptor>();
                foreach (DataColumn column in Table.Columns)
                    properties.Add(new RequestingProperty(_source, column));
                return new PropertyDescriptorCollection(properties.ToArray());
            }
        }

        private class RequestingProperty : PropertyDescriptor
        {
            private readonly UltraDataSource _source;
            private readonly DataColumn _column;

            internal RequestingProperty(UltraDataSource source, DataColumn column) : base(column.ColumnName, null)
            {
                _source = source;
                _column = column;
            }

            public override Type ComponentType => typeof(DataRowView);

            public override bool IsReadOnly => _column.ReadOnly;

            public override Type PropertyType => _column.DataType;

            public override bool CanResetValue(object component) => false;

            public override object GetValue(object component) => _source.GetCellData(((DataRowView)component).Row, _column);

            public override void ResetValue(object component)
            {
            }

            public override void SetValue(object component, object value)
            {
                ((DataRowView)component).Row[_column] = value ?? DBNull.Value;
            }

            public override bool ShouldSerializeValue(object component) => false;
        }

        public UltraDataSource(IContainer container) : this()
        {
            container?.Add(this);
        }

        public UltraDataBand Band { get; }

        public UltraDataRowsCollection Rows { get; }

        bool IListSource.ContainsListCollection => false;

        IList IListSource.GetList()
        {
            return _view;
        }

        public void SuspendBindingNotifications()
        {
            _table.BeginLoadData();
        }

        public void ResumeBindingNotifications()
        {
            _table.EndLoadData();
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class UltraDataBand
    {
        internal UltraDataBand(DataTable table)
        {
            Columns = new UltraDataColumnsCollection(table);
        }

        public UltraDataColumnsCollection Columns { get; }
    }

    public class UltraDataColumn
    {
        public UltraDataColumn(string key)
        {
            Key = key;
        }

        public string Key { get; }

        public Type DataType { get; set; } = typeof(string);

        public object DefaultValue { get; set; }

        /// <summary>Whether a cell may be empty (DBNull); Default: it may.</summary>
        public Infragistics.Win.DefaultableBoolean AllowDBNull { get; set; }

        /// <summary>Whether the cells are read-only; Default: they are not.</summary>
        public Infragistics.Win.DefaultableBoolean ReadOnly { get; set; }
    }

    public class UltraDataColumnsCollection
    {
        private readonly DataTable _table;

        internal UltraDataColumnsCollection(DataTable table)
        {
            _table = table;
        }

        private readonly List<UltraDataColumn> _columns = new List<UltraDataColumn>();

        public int Count => _table.Columns.Count;

        internal UltraDataColumn Find(string key) => _columns.Find(c => c.Key == key);

        public void AddRange(object[] columns)
        {
            foreach (UltraDataColumn column in columns)
                Add(column);
        }

        private UltraDataColumn Add(UltraDataColumn column)
        {
            _columns.Add(column);
            _table.Columns.Add(new DataColumn(column.Key, column.DataType) { DefaultValue = column.DefaultValue ?? DBNull.Value, AllowDBNull = column.AllowDBNull != Infragistics.Win.DefaultableBoolean.False, ReadOnly = column.ReadOnly == Infragistics.Win.DefaultableBoolean.True });
            return column;
        }
    }

    public class UltraDataRow
    {
        private readonly DataRow _row;

        /// <summary>The objects the rows keep (a row is wrapped anew on each access).</summary>
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<DataRow, object> Tags = new System.Runtime.CompilerServices.ConditionalWeakTable<DataRow, object>();

        internal UltraDataRow(DataRow row)
        {
            _row = row;
        }

        /// <summary>An object the row keeps beside its cell values.</summary>
        public object Tag
        {
            get { object tag; return Tags.TryGetValue(_row, out tag) ? tag : null; }
            set { Tags.Remove(_row); if (value != null) Tags.Add(_row, value); }
        }

        public int Index => _row.Table.Rows.IndexOf(_row);

        public object GetCellValue(int column)
        {
            return _row[column];
        }

        public object GetCellValue(string column)
        {
            return _row[column];
        }

        public object this[int column]
        {
            get { return GetCellValue(column); }
            set { _row[column] = value ?? DBNull.Value; }
        }

        public object this[string column]
        {
            get { return GetCellValue(column); }
            set { _row[column] = value ?? DBNull.Value; }
        }
    }

    public class UltraDataRowsCollection : IEnumerable<UltraDataRow>
    {
        private readonly DataTable _table;

        internal UltraDataRowsCollection(DataTable table)
        {
            _table = table;
        }

        public int Count => _table.Rows.Count;

        public UltraDataRow this[int index] => new UltraDataRow(_table.Rows[index]);

        public UltraDataRow Add()
        {
            DataRow row = _table.NewRow();
            _table.Rows.Add(row);
            return new UltraDataRow(row);
        }

        public UltraDataRow Add(object[] values)
        {
            return new UltraDataRow(_table.Rows.Add(values));
        }

        public void RemoveAt(int index)
        {
            _table.Rows.RemoveAt(index);
        }

        /// <summary>Adds empty rows or removes the last ones until there are that many.</summary>
        public void SetCount(int count)
        {
            while (_table.Rows.Count > count)
                _table.Rows.RemoveAt(_table.Rows.Count - 1);
            while (_table.Rows.Count < count)
                _table.Rows.Add(_table.NewRow());
        }

        public void Clear()
        {
            _table.Rows.Clear();
        }

        public IEnumerator<UltraDataRow> GetEnumerator()
        {
            foreach (DataRow row in _table.Rows)
                yield return new UltraDataRow(row);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public delegate void CellDataRequestedEventHandler(object sender, CellDataRequestedEventArgs e);

    /// <summary>The cell whose data is asked for, and the data given (kept in the row when CacheData is set).</summary>
    public class CellDataRequestedEventArgs : EventArgs
    {
        public CellDataRequestedEventArgs(UltraDataRow row, UltraDataColumn column)
        {
            Row = row;
            Column = column;
        }

        public UltraDataRow Row { get; }

        public UltraDataColumn Column { get; }

        public object Data { get; set; }

        public bool CacheData { get; set; } = true;
    }
}
