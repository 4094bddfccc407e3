/*
 * Typed collection of time profiles over the dataset's TimeProfiles table, with the manager's time
 * profile groups passed to the base class.
 */
using System;
using System.Data;

namespace VideoOS.Shared.Configuration
{
	/// <summary>
	/// Summary description for TimeProfiles.
	/// </summary>
	public class TimeProfiles : CollectionBase
	{
		public TimeProfiles(ConfigurationManager manager)
			:base(manager, manager.Dataset.TimeProfiles, manager.TimeProfileGroups)
		{
		}

		#region CollectionBase Members

		new public TimeProfile this[Guid ID]
		{
			get{ return base[ID] as TimeProfile; }
		}

		public TimeProfile Add(Guid IDTimeProfile, string name, string description, string Xml)
		{
			// The new row is stamped with the current UTC time and then handed to the inherited
			// Add. The cast yields null if the result is not a TimeProfile.
			return Add(_configurationManager.Dataset.TimeProfiles.AddTimeProfilesRow(DateTime.UtcNow, 
				IDTimeProfile.ToString(),
				name,
				description,
				Xml)) as TimeProfile;
		}

		public override VideoOS.Shared.Configuration.IConfigurationItem GetInstance(DataRow row)
		{
			return new TimeProfile(_configurationManager, row as DataSet.ConfigurationDataSet.TimeProfilesRow);
		}

		#endregion
	}
}
