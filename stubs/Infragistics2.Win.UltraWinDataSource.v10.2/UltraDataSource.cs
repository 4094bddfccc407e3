// Stand-in for Infragistics.Win.UltraWinDataSource.UltraDataSource: rows of values under the
// columns of its band, kept in a DataTable, which a grid binds to (a column's DataType and
// DefaultValue give the table's, AllowDBNull and ReadOnly too; a cell left empty holds DBNull). While
// binding notifications are suspended the table loads its data without notifying the grid.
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
            return _table.DefaultView;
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

        public int Count => _table.Columns.Count;

        public void AddRange(object[] columns)
        {
            foreach (UltraDataColumn column in columns)
                _table.Columns.Add(new DataColumn(column.Key, column.DataType) { DefaultValue = column.DefaultValue ?? DBNull.Value, AllowDBNull = column.AllowDBNull != Infragistics.Win.DefaultableBoolean.False, ReadOnly = column.ReadOnly == Infragistics.Win.DefaultableBoolean.True });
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

        public void SetCellValue(int column, object value)
        {
            _row[column] = value ?? DBNull.Value;
        }

        public object this[int column]
        {
            get { return GetCellValue(column); }
            set { SetCellValue(column, value); }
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
}
