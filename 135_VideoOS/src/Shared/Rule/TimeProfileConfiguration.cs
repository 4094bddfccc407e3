using System;
using System.Collections;
using System.Data;
using VideoOS.Shared.Configuration.DataSet;
using VideoOS.Shared.Commands;

namespace VideoOS.Shared.Rule
{
	/// <summary>
	/// Summary description for TimeProfileConfiguration.
	/// </summary>
	public sealed class TimeProfileConfiguration
	{
		/// <summary>
		/// Static, so every instance shares the factory and the constructor replaces it for all of
		/// them.
		/// </summary>
		private static ITimeProfileFactory timeProfileFactory = null;
		
		/// <summary>
		/// Delegate to be implemented by Time profile type
		/// </summary>
		public static ITimeProfileFactory TimeProfileFactory
		{
			get { return timeProfileFactory; }
			set { timeProfileFactory = value; }
		}


		private Hashtable timeProfiles;

		public TimeProfileConfiguration(ITimeProfileFactory timeProfileFactory)
		{
			TimeProfileFactory = timeProfileFactory;
			timeProfiles = new Hashtable();
		}

		public void SetConfiguration(ConfigurationDataSet dataset)
		{
			// Profiles are keyed by Guid; adding an ID already present throws, so this expects an
			// empty table.
			lock (this)
			{
				foreach (ConfigurationDataSet.TimeProfilesRow row in dataset.TimeProfiles.Rows)
				{
					Guid timeProfileID = new Guid(row.IDTimeProfile.Trim());
					timeProfiles.Add(timeProfileID, CreateNewProfile(row.Name, row.Definition));
				}
			}
		}

		/// <summary>
		/// Updates time profile configuration
		/// </summary>
		/// <param name="rulesInfo">ConfigureRulesInfo from commands</param>
		/// <returns>true if configuration was modified</returns>
		public bool UpdateConfiguration(ConfigureRulesInfo rulesInfo)
		{
			bool modified = false;

			lock (this)
			{
				// Any change set, even an empty one, reports modified.
				if (rulesInfo.TimeProfileChanges != null)
				{
					modified = true;

					// Go through XML (DataSet) retrived from ConfigureRulesInfo and update memory configuration
					foreach (ConfigurationDataSet.TimeProfilesRow timeProfilesRow in rulesInfo.TimeProfileChanges)
					{
						switch (timeProfilesRow.RowState)
						{
							case DataRowState.Added:
								timeProfiles.Add(new Guid(timeProfilesRow.IDTimeProfile.Trim()), CreateNewProfile(timeProfilesRow.Name, timeProfilesRow.Definition));
								break;
							case DataRowState.Modified:
								// Only a changed Definition rebuilds the profile; a rename alone
								// leaves the stored profile and its old name in place.
								if ((string)timeProfilesRow[ConfigurationDataSetNames.TimeProfiles.Definition, DataRowVersion.Original] !=
									(string)timeProfilesRow[ConfigurationDataSetNames.TimeProfiles.Definition, DataRowVersion.Current])
								{
									Guid timeProfileID = new Guid(timeProfilesRow.IDTimeProfile.Trim());
									// Remove before Add, because Hashtable.Add throws on an
									// existing key.
									timeProfiles.Remove(timeProfileID);
									timeProfiles.Add(timeProfileID, CreateNewProfile(timeProfilesRow.Name, timeProfilesRow.Definition));
								}
								break;
							case DataRowState.Deleted:
								// This row is only available as original version
								Guid timeProfileIDX = new Guid(((string)timeProfilesRow[ConfigurationDataSetNames.TimeProfiles.IDTimeProfile, DataRowVersion.Original]).Trim());
								timeProfiles.Remove(timeProfileIDX);
								break;
						}
					}
				}
			}

			return modified;
		}

		/// <summary>
		/// Create a new time profile 
		/// </summary>
		private ITimeProfile CreateNewProfile(string name, string timeXml)
		{
			ITimeProfile timeProfile = null;
			// Copied to a local so a concurrent change of the static factory cannot slip between
			// the check and the call.
			ITimeProfileFactory timeFactory = TimeProfileFactory;
			if (timeFactory != null)
				timeProfile = timeFactory.CreateTimeProfile(name, timeXml);
			else
			{
				throw new ApplicationException("No TimeProfile factory installed.");
			}

			return timeProfile;
		}

		/// <summary>
		/// Get time profile 
		/// </summary>
		/// <returns>If profile with ID does not exists, then null</returns>
		public ITimeProfile GetTimeProfile(string TimeProfileID)
		{
			// The ID must be a valid Guid string or this throws; an unknown ID gives null.
			return (ITimeProfile)timeProfiles[new Guid(TimeProfileID)];
		}
	}
}
