using System;
using System.Data;

namespace VideoOS.Common.Integration.Configuration
{
	/// <summary>
	/// Represents the ViewGroup for the <see cref="ConfigurationManager"/>.
	/// </summary>
    public class ViewGroup : ICollectionSort
    {

        private ConfigurationManager _configurationManager;
        private ConfigurationDataSet.ViewGroupsRow _datarow;

        /// <summary>The DataRow associated with this ViewGroup.</summary>
        /// <remarks>
        /// This can be used for both read and write-operationes on the ConfigurationDataSet.
        /// </remarks>
        public ConfigurationDataSet.ViewGroupsRow DataRow { get { return _datarow; } }

        /// <summary>Gets or sets attribute IDViewGroup of this ViewGroup.</summary>
        public System.Guid IDViewGroup
        {
            get
            {
                // Throws if the stored string is null or not a valid Guid; the row keeps the ID as
                // text.
                return new Guid(_datarow.IDViewGroup);
            }
            set
            {
                // Written in Guid.ToString() format, so the getter can always parse values set
                // through this property.
                _datarow.IDViewGroup = value.ToString();
            }
        }

        /// <summary>Gets or sets attribute Name of this ViewGroup.</summary>
        public string Name
        {
            get
            {
                return _datarow.Name;
            }
            set
            {
                _datarow.Name = value;
            }
        }

        /// <summary>Gets or sets int Type for this ViewGroup.</summary>
        public int Type
        {
            get
            {
                return _datarow.Type;
            }
            set
            {
                _datarow.Type = value;
            }
        }

        /// <summary>Gets or sets string User for this ViewGroup.</summary>
		public string OwnerSid
		{
			get
			{
				return _datarow.OwnerSID;
			}
			set
			{
				_datarow.OwnerSID = value;
			}
		}

		/// <summary>
		/// key used for default sorting
		/// </summary>
		public string DisplaySortKey
		{
			// Sorting goes by display name, so two groups with the same name have no defined order
			// between them.
			get { return Name; }
		}

	    /// <summary>
        /// Create a ViewGroup object for the <see cref="ConfigurationManager"/> object.
        /// </summary>
        public ViewGroup(ConfigurationDataSet.ViewGroupsRow row)
        {
            // A group built this way has no manager, so it must not be used where the manager is
            // needed.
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
        public ViewGroup(ConfigurationManager manager, ConfigurationDataSet.ViewGroupsRow row)
        {
            _configurationManager = manager;
            _datarow = row;
        }
	}
}
