/*
 * Exposes one row of the dataset's Matrix table as a configuration item, with each property
 * reading and writing the row directly.
 */
using System;
using System.Data;
using System.Diagnostics;

namespace VideoOS.Common.Integration.Configuration
{
    public class MatrixView : IConfigurationItem, IConfigurationItemRow
    {
        private ConfigurationManager _configurationManager;
        private ConfigurationDataSet.MatrixRow _datarow;

        public MatrixView(ConfigurationManager manager, ConfigurationDataSet.MatrixRow row)
        {
            _configurationManager = manager;
            _datarow = row;
        }

        /// <summary>
        /// Returns the typed MatrixRow as its base type, which CollectionBase uses to delete the
        /// row and to check its state after a rejection.
        /// </summary>
        public DataRow DataRow
        {
            get { return _datarow; }
        }

        public Guid ID
        {
            // The ID column holds a Guid as a string and is parsed on every read; ID and IDMatrix
            // are the same column under two names.
            get { return new Guid(_datarow.IDMatrix); }
            set { _datarow.IDMatrix = value.ToString(); }
        }

        public Guid IDMatrix
        {
            // DebuggerStepThrough makes the debugger step over these accessors instead of into
            // them.
            [DebuggerStepThrough]
            get { return new Guid(_datarow.IDMatrix); }
            [DebuggerStepThrough]
            set { _datarow.IDMatrix = value.ToString(); }
        }

        public string Name
        {
            [DebuggerStepThrough]
            get { return _datarow.Name; }
            [DebuggerStepThrough]
            set { _datarow.Name = value; }
        }

        public string Description
        {
            [DebuggerStepThrough]
            get { return _datarow.Description; }
            [DebuggerStepThrough]
            set { _datarow.Description = value; }
        }

        public string Address
        {
            [DebuggerStepThrough]
            get { return _datarow.Address; }
            [DebuggerStepThrough]
            set { _datarow.Address = value; }
        }

        public int Port
        {
            [DebuggerStepThrough]
            get { return _datarow.Port; }
            [DebuggerStepThrough]
            set { _datarow.Port = value; }
        }

        public string Password
        {
            [DebuggerStepThrough]
            get { return _datarow.Password; }
            [DebuggerStepThrough]
            set { _datarow.Password = value; }
        }

        public string DisplaySortKey
        {
            // Sorting by display key orders matrix views by name.
            [DebuggerStepThrough]
            get { return Name; }
        }
    }
}
