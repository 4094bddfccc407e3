using System;
using VideoOS.Shared.Configuration.DataSet;
using VideoOS.Shared.Internal;

namespace VideoOS.Shared.Configuration
{
	/// <summary>
	/// Represents a configuration Notification Profile.
	/// </summary>
	public class NotificationProfile : ICollectionSort, IConfigurationItemRow, IConfigurationItem
	{
		private ConfigurationManager _configurationManager;
		private ConfigurationDataSet.NotificationProfilesRow _datarow;

		/// <summary>
		/// Allows access to the underlying dataset row.
		/// </summary>
		public System.Data.DataRow DataRow
		{
			get { return _datarow; }
		}

		/// <summary>
		/// The GUID used to uniquely identify this Notification Profile object.
		/// </summary>
		public Guid ID
		{
			// The row stores the GUID as a string; the getter throws if the stored text is not a
			// valid GUID.
			get { return new Guid(_datarow.IDNotificationProfile); }
			set { _datarow.IDNotificationProfile = value.ToString(); }
		}

		/// <summary>
		/// The name of the Notification Profile.
		/// </summary>
		public string Name
		{
			get { return _datarow.Name; }
			set { _datarow.Name = value; }
		}

		/// <summary>
		/// The description of the Notification Profile.
		/// </summary>
		public string Description
		{
			get { return _datarow.Description; }
			set { _datarow.Description = value; }
		}

		/// <summary>
		/// The sort key (name) used for sorting in named lists.
		/// </summary>
		public string DisplaySortKey
		{
			// Sorting uses Name, so two profiles with the same name sort next to each other in no
			// fixed order.
			get { return Name; }
		}

		/// <summary>
		/// Construct a Notification Profile configuration object from the specified dataset row.
		/// </summary>
		/// <param name="manager">The ConfigurationManager object that the Notification Profile belongs to.</param>
		/// <param name="row">The underlying dataset row.</param>
		public NotificationProfile(ConfigurationManager manager, ConfigurationDataSet.NotificationProfilesRow row)
		{
			// The profile holds no copy of its fields; every property reads and writes the dataset
			// row directly.
			_configurationManager = manager;
			_datarow = row;
		}
	}
}
