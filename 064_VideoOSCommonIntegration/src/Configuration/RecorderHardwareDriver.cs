using System;
using System.Data;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Wraps one HardwareDriverRecorder row, which links a hardware driver to a recorder.
    /// </summary>
    public class RecorderHardwareDriver : ICollectionSort
    {
        private ConfigurationManager _configurationManager;
        private ConfigurationDataSet.HardwareDriverRecorderRow _datarow;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="configurationManager"></param>
        /// <param name="row"></param>
        public RecorderHardwareDriver(ConfigurationManager configurationManager, ConfigurationDataSet.HardwareDriverRecorderRow row)
        {
            _configurationManager = configurationManager;
            _datarow = row;
        }


        /// <summary>
        /// The DataRow associated with this object.
        /// </summary>
		public ConfigurationDataSet.HardwareDriverRecorderRow DataRow { get { return _datarow; } }

        /// <summary>
        /// Gets the IDHardwareDriver for this object.
        /// </summary>
        public System.Guid IDHardwareDriver
        {
            get
            {
                // Throws if the stored string is not a valid Guid.
                return new Guid(_datarow.IDHardwareDriver);
            }
            set
            {
                _datarow.IDHardwareDriver = value.ToString();
            }
        }

        /// <summary>
        /// Gets the IDRecorder for this object.
        /// </summary>
        public System.Guid IDRecorder
        {
            get
            {
                return new Guid(_datarow.IDRecorder);
            }
            set
            {
                _datarow.IDRecorder = value.ToString();
            }
        }

		/// <summary>
		/// key used for default sorting
		/// </summary>
		string ICollectionSort.DisplaySortKey
		{
			// Implemented explicitly, so it is only reachable through ICollectionSort; sorting
			// goes by class name.
			get { return _datarow.ClassName; }
		}

        /// <summary>
        /// Gets the class name for this object.
        /// </summary>
        public string ClassName
        {
            get
            {
                return _datarow.ClassName;
            }
            set
            {
                _datarow.ClassName = value;
            }
        }

        /// <summary>
        /// Gets the assembly file for this object.
        /// </summary>
        public string AssemblyFile
        {
            get
            {
                return _datarow.AssemblyFile;
            }
            set
            {
                _datarow.AssemblyFile = value;
            }
        }

        /// <summary>
        /// Gets the definition for this object.
        /// </summary>
        public string Definition
        {
            get
            {
                return _datarow.Definition;
            }
            set
            {
                _datarow.Definition = value;
            }
        }
    }
}
