/*
 * Holds the filter and sort settings of a transaction view: a browse-freeze value, a date-time
 * filter, per-column conditions keyed by column name, and the sort column and direction.
 * TransactViewItem reads these from its filterproperties XML node and writes them back, so a new
 * instance starts with sorting on Time, descending.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.RemoteClient.Plugin.Transact.Base
{
    /// <summary>
    /// Class to contain the filter properties for the Transaction data.
    /// </summary>
    public class FilterProperties
    {
        public FilterProperties()
        {
        }

        private int _browseFreeze;
        public int BrowseFreeze
        {
            get { return _browseFreeze; }
            set { _browseFreeze = value; }
        }

        private DateTimeFilterValue _dateTimeFilter;
        public DateTimeFilterValue DateTimeFilter
        {
            get { return _dateTimeFilter; }
            set { _dateTimeFilter = value; }
        }

        /// <summary>
        /// Keyed by column name; when read from XML, the key and the ColumnName of its conditions
        /// both come from the same columnname attribute.
        /// </summary>
        private Dictionary<string, ColumnFilterConditions> _columnFilters = new Dictionary<string, ColumnFilterConditions>();
        public Dictionary<string, ColumnFilterConditions> ColumnFilters
        {
            get { return this._columnFilters; }
            set { this._columnFilters = value; }
        }

        /// <summary>
        /// Default sort is on the Time column, in descending order.
        /// </summary>
        private string _sortColumn = "Time";
        public string SortColumn
        {
            get { return _sortColumn; }
            set { _sortColumn = value; }
        }

        private bool _sortDescending = true;
        public bool SortDescending
        {
            get { return _sortDescending; }
            set { _sortDescending = value; }
        }
    }

    /// <summary>
    /// Filter column conditions
    /// </summary>
    public class ColumnFilterConditions
    {
        /// <summary>
        /// CompareValue and CompareOperator are parallel: entry i of each forms one condition, and
        /// serialization indexes both with the same i.
        /// </summary>
        private String _columnName = "";
        private List<String> _compareValue = new List<string>();
        private List<String> _compareOperator = new List<string>();

        public ColumnFilterConditions()
        { }

        public List<String> CompareValue
        {
            get { return _compareValue; }
            set { _compareValue = value; }
        }

        public List<String> CompareOperator
        {
            get { return _compareOperator; }
            set { _compareOperator = value; }
        }

        public String ColumnName
        {
            get { return _columnName; }
            set { _columnName = value; }
        }
    }
}
