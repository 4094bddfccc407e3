using System;
using System.Collections;
using System.Data;
using VideoOS.Shared.Configuration.DataSet;

namespace VideoOS.Shared.Configuration
{
	/// <summary>
	/// Collection of CustomSetting objects keyed by setting ID and owner SID.
	/// </summary>
	public class CustomSettings : DictionaryBase
	{
		/// <summary>
		/// Dictionary keys are the setting ID's string form followed directly by the trimmed owner
		/// SID, with no separator between them.
		/// </summary>
		private ConfigurationManager _configurationManager;
		private ConfigurationDataSet.CustomSettingsDataTable _table;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="manager"></param>
		public CustomSettings(ConfigurationManager manager)
		{
			_configurationManager = manager;
			_table = _configurationManager.Dataset.CustomSettings;
			// Every existing row is wrapped here; two rows with the same ID and trimmed SID make
			// Dictionary.Add throw ArgumentException.
			foreach (DataRow row in _table)
			{
				Add((ConfigurationDataSet.CustomSettingsRow) row);
			}
		}

		/// <summary>
		/// Lookup a CustomSetting object based on key.
		/// </summary>
		public CustomSetting this[Guid IDCustomSetting, string ownerSid]
		{
			// The SID is not trimmed here, so callers must pass it trimmed to match; an unknown
			// key returns null.
			get	{ return (CustomSetting)Dictionary[IDCustomSetting+ownerSid]; }
		}
		
		/// <summary>
		/// Returns a Keys Collection for iteration.
		/// </summary>
		public ICollection Keys
		{
			get { return Dictionary.Keys; }
		}
		/// <summary>
		/// Returns a Values Collection for iteration.
		/// </summary>
		public ICollection Values
		{
			get { return Dictionary.Values; }
		}

		/// <summary>
		/// Add a row from CustomSettingsTable.
		/// </summary>
		/// <param name="row"></param>
		public CustomSetting Add(ConfigurationDataSet.CustomSettingsRow row)
		{
			CustomSetting customSetting = new CustomSetting(_configurationManager, row);
			Dictionary.Add(customSetting.IDCustomSetting + customSetting.OwnerSid.Trim(), customSetting);
			return customSetting;
		}

		/// <summary>
		/// Add a setting of arbitrary type.
		/// </summary>
		/// <param name="IDCustomSetting"></param>
		/// <param name="ownerSid"></param>
		/// <param name="dataVersion"></param>
		/// <param name="settingDataXml"></param>
		/// <param name="modifiedDate"></param>
		/// <param name="modifiedUser"></param>
		public CustomSetting Add(Guid IDCustomSetting, string ownerSid, int dataVersion, string settingDataXml, DateTime modifiedDate, String modifiedUser)
		{
			// The row enters the table before the dictionary; if the key already exists, Add
			// throws but the new row stays in the table.
			CustomSetting customSetting = new CustomSetting(_configurationManager,
				_table.AddCustomSettingsRow(DateTime.UtcNow, IDCustomSetting.ToString(), ownerSid, dataVersion, settingDataXml, modifiedDate, modifiedUser));
			// A null SID keys on the ID alone, the same key a null SID gives in the indexer.
			Dictionary.Add(customSetting.IDCustomSetting + (ownerSid == null ? string.Empty : ownerSid.Trim()), customSetting);
			return customSetting;
		}
	}
}
