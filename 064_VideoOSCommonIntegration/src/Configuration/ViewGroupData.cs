using System;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Utilities;
using VideoOS.Common.Utilities.Collections;

namespace VideoOS.Common.Integration.Configuration
{
	/// <summary>
	/// Represents the ViewGroup for the <see cref="ConfigurationManager"/>.
	/// </summary>
    public class ViewGroupData
    {
        private ConfigurationManager _configurationManager;
        private ConfigurationDataSet.ViewGroupDataRow _datarow;

        /// <summary>
        /// The row can be read and written directly, which bypasses the typed properties.
        /// </summary>
        public ConfigurationDataSet.ViewGroupDataRow DataRow { get { return _datarow; } }

        public System.Guid IDViewGroup
        {
            get
            {
                // Throws if the stored string is not a valid Guid.
                return new Guid(_datarow.IDViewGroup);
            }
            set
            {
                _datarow.IDViewGroup = value.ToString();
            }
        }

        /// <summary>Gets or sets Guid GroupType for this ViewGroup.</summary>
        public System.Guid IDViewGroupType
        {
            get
            {
                // The group type is stored as text too, so it throws in the same way on a
                // malformed value.
                return new Guid(_datarow.IDViewGroupType);
            }
            set
            {
                _datarow.IDViewGroupType = value.ToString();
            }
        }

		/// <summary>
		/// Gets or sets the value for the Version column
		/// </summary>
		public int DataVersion
		{
			get
			{
				return _datarow.DataVersion;
			}
			set
			{
				_datarow.DataVersion = value;
			}
		}

		/// <summary>
		/// Gets or sets the value for the XmlVersion column
		/// </summary>
		public int XmlVersion
		{
			get
			{
				return _datarow.XmlVersion;
			}
			set
			{
				_datarow.XmlVersion = value;
			}
		}

        /// <summary>Gets or sets string GroupDataXml for this ViewGroup.</summary>
        public string GroupDataXml
        {
            get
            {
				return _datarow.GroupDataXml;
            }
            set
            {
                _datarow.GroupDataXml = value;
            }
        }

		/// <summary>Gets or sets DateTime ModifiedDate for this ViewGroup.</summary>
		public DateTime ModifiedDate
		{
			get
			{
				return _datarow.ModifiedDate;
			}
			set
			{
				_datarow.ModifiedDate = value;
			}
		}

		/// <summary>Gets or sets string ModifiedUser for this ViewGroup.</summary>
		public string ModifiedUser
		{
			get
			{
				return _datarow.ModifiedUser;
			}
			set
			{
				_datarow.ModifiedUser = value;
			}
		}

        /// <summary>
        /// Create a ViewGroup object for the <see cref="ConfigurationManager"/> object.
        /// </summary>
        public ViewGroupData(ConfigurationDataSet.ViewGroupDataRow row)
        {
            // Has no manager, so it only wraps the row.
            _configurationManager = null;
            _datarow = row;
        }

        /// <summary>
        /// Create a ViewGroup object for the <see cref="ConfigurationManager"/> object.
        /// </summary>
        /// <remarks>
        /// This constructor is generally used inside this configuration subsystem to initialize the object.
        /// This object is created on basis of data being available in an existing ConfigurationDataSet.
        /// </remarks>
        /// <param name="manager">ConfigurationManager that this ViewGroup is part of.</param>
        /// <param name="row">ConfigurationManager DataRow needed to initialize the object.</param>
        public ViewGroupData(ConfigurationManager manager, ConfigurationDataSet.ViewGroupDataRow row)
        {
            _configurationManager = manager;
            _datarow = row;
        }
	}
}
