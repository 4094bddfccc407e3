using System;
using System.Data;
using VideoOS.Shared.Configuration.DataSet;

namespace VideoOS.Shared.Configuration
{
	/// <summary>
	/// Describes a collection of Devices.  May contain other DeviceGroups. 
	/// </summary>
	public class DeviceGroup : GroupBase
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="configurationManager"></param>
		/// <param name="row"></param>
		public DeviceGroup(ConfigurationManager configurationManager, ConfigurationDataSet.DeviceGroupsRow row) : base(configurationManager, row, configurationManager.DeviceGroups,"IDDeviceGroup", "IDParentDeviceGroup")
		{
		}
		/// <summary>
		/// Returns the two- or three-letter DeviceType that identifies the type of device in this group.
		/// </summary>
		public string DeviceType
		{
			// The getter trims but the setter stores the value as given, so a padded type reads
			// back shorter than it was written.
			get
			{
				return ((ConfigurationDataSet.DeviceGroupsRow) DataRow).DeviceType.Trim();
			}
			set
			{
				((ConfigurationDataSet.DeviceGroupsRow) DataRow).DeviceType = value;
			}
		}

		/// <summary>
		/// Overrides GroupBase.
		/// </summary>
		/// <returns></returns>
		protected override IConfigurationGroupMembers GetInstanceMembers(ConfigurationManager manager)
		{
			return new DeviceGroupMembers(manager, this);
		}

		/// <summary>
		/// Overrides GroupBase.
		/// </summary>
		/// <returns></returns>
		protected override IConfigurationItem[] GetArray(int count)
		{
			// The array is typed Device[], so storing any other IConfigurationItem in it throws
			// ArrayTypeMismatchException.
			return new Device[count];
		}

		/// <summary>
		/// Overrides GroupBase.
		/// </summary>
		/// <returns></returns>
		protected override IConfigurationGroup[] GetGroupArray(int count)
		{
			return new DeviceGroup[count];
		}
		/// <summary>
		/// Implements IConfigurationGroup.
		/// </summary>
		/// <param name="row"></param>
		/// <returns></returns>
		protected override IConfigurationGroup GetGroupInstance(ConfigurationManager manager, DataRow row)
		{
			// A row that is not a DeviceGroupsRow becomes null through "as" and is passed to the
			// constructor as null.
			return new DeviceGroup(manager, row as ConfigurationDataSet.DeviceGroupsRow);
		}
		/// <summary>
		/// Overrides GroupBase.
		/// </summary>
		/// <returns></returns>
		public DeviceGroup Parent
		{
			// Null when there is no parent or the base parent is not a DeviceGroup.
			get { return base.Parent as DeviceGroup; }
		}
	}
}
