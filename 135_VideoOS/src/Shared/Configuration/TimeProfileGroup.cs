using System.Data;
using VideoOS.Shared.Configuration.DataSet;

namespace VideoOS.Shared.Configuration
{
	/// <summary>
	/// Describes a group in time profile.
	/// </summary>
	public class TimeProfileGroup: GroupBase
	{
		/// <summary>
		/// Creates a TimeProfileGroup.
		/// </summary>
		/// <param name="configurationManager">Configuration manager describing the type of TimeProfileGroup.</param>
		/// <param name="row">A dataset row containing values for timeprofilegroup.</param>
		public TimeProfileGroup(ConfigurationManager configurationManager, DataRow row)
			: base(configurationManager, row, configurationManager.TimeProfileGroups, "IDTimeProfileGroup", "IDParentTimeProfileGroup")
		{
		}

		/// <summary>
		/// Gets the members in the group.
		/// </summary>
		/// <param name="manager">Configuration manager describing the type of members of this group.</param>
		/// <returns>The members of this TimeProfileGroup.</returns>
		protected override IConfigurationGroupMembers GetInstanceMembers(ConfigurationManager manager)
		{
			// Each override returns the time-profile types, so the shared group logic in the base
			// works on time profiles.
			return new TimeProfileGroupMembers(manager, this);
		}

		/// <summary>
		/// Gets an array of TimeProfiles.
		/// </summary>
		/// <param name="count">Number of members.</param>
		/// <returns>An array of TimeProfiles.</returns>
		protected override IConfigurationItem[] GetArray(int count)
		{
			// Only allocates an array of the given length; it is filled by the caller.
			return new TimeProfile[count];
		}

		/// <summary>
		/// Gets an array of TimeProfileGroups.
		/// </summary>
		/// <param name="count">Number of members.</param>
		/// <returns>An array of TimeProfileGroups.</returns>
		protected override IConfigurationGroup[] GetGroupArray(int count)
		{
			return new TimeProfileGroup[count];
		}

		/// <summary>
		/// Gets a TimeProfileGroup.
		/// </summary>
		/// <param name="manager">Configuration manager describing the type of group.</param>
		/// <param name="row">A dataset row containing values for timeprofilegroup.</param>
		/// <returns>The TimeProfileGroup.</returns>
		protected override IConfigurationGroup GetGroupInstance(ConfigurationManager manager, DataRow row)
		{
			return new TimeProfileGroup(manager, row);
		}
	}
}
