using System;
using System.Linq;
using System.Data;

using ConfigurationData=VideoOS.Common.Integration.Configuration.ConfigurationDataSet;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// A system setting item in the Management Server's configuration
    /// </summary>
    public class SystemSetting
    {
        private ConfigurationManager _manager;
        private ConfigurationData.SystemSettingsRow _datarow;

        /// <summary>
        /// DataRow containing data this object is created from - don't use!  It might change in future releases.
        /// </summary>
        public ConfigurationData.SystemSettingsRow DataRow
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _datarow; }
        }

        /// <summary>
        /// Name of SystemSetting
        /// </summary>
        public string Name
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _datarow.Name; }
            [System.Diagnostics.DebuggerStepThrough]
            set { _datarow.Name = value; }
        }

        /// <summary>
        /// Value of SystemSetting
        /// </summary>
        public string Value
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _datarow.Setting; }
            [System.Diagnostics.DebuggerStepThrough]
            set
            {
                // Assigning only on change avoids marking an unchanged row as modified in the
                // DataSet.
                if (_datarow.Setting != value)
                {
                    _datarow.Setting = value;
                }
            }
        }

        /// <summary>
        /// Value of SystemSetting, converted to boolean.
        /// </summary>
        public bool ValueAsBool
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                // Invariant culture makes parsing independent of the machine's locale; a text
                // other than True or False, in any case, throws FormatException.
                return Convert.ToBoolean(_datarow.Setting, System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Value of SystemSetting, converted to double.
        /// </summary>
        public double ValueAsDouble
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                // Invariant culture means the decimal separator is always a dot, so "1.5" reads as
                // 1.5 on every machine.
                return Convert.ToDouble(_datarow.Setting, System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Value of SystemSetting, converted to int.
        /// </summary>
        public int ValueAsInt32
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                // Values outside the Int32 range throw OverflowException, and a fractional text
                // such as "2.5" throws FormatException rather than rounding.
                return Convert.ToInt32(_datarow.Setting, System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Value of SystemSetting, converted to long.
        /// </summary>
        public long ValueAsInt64
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return Convert.ToInt64(_datarow.Setting, System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Used to determine a way to sort the list.
        /// </summary>
        public string DisplaySortKey
        {
            // Sorting follows the setting name, so settings with equal names have no defined
            // order.
            get { return Name; }
        }

        /// <summary>
        /// Called internally by ConfigurationManager to create a SystemSetting object
        /// </summary>
        public SystemSetting(ConfigurationManager manager, ConfigurationData.SystemSettingsRow row)
        {
            _manager = manager;
            // The wrapper holds the row itself, so edits through Name and Value change the shared
            // DataSet directly.
            _datarow = row;
        }
    }
}
