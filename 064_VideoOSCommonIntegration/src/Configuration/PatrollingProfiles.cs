/*
 * Exposes the patrolling profile rows of the configuration dataset as PatrollingProfile items
 * keyed by GUID, with GetInstance building each item from its row. Add inserts a new row stamped
 * with the current UTC time and hands it to the base Add. The preset methods pick out the profiles
 * whose IDDevice matches a device and parse each one's DefinitionAsXml into a PatrollingSchema.
 * They then either query the schema or edit it and write the regenerated XML back to the row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Management.Common;

namespace VideoOS.Common.Integration.Configuration
{
    public class PatrollingProfiles : VideoOS.Common.Integration.Configuration.CollectionBase
    {
        public PatrollingProfiles(ConfigurationManager manager) : base(manager, manager.Dataset.PatrollingProfiles)
        {
        }

        /// <summary>
        /// Returns the patrolling profile associated with the &quot;id&quot;. If not, then it returns
        /// &quot;null&quot;.
        /// </summary>
        public PatrollingProfile this[Guid id]
        {
            // The as cast yields null, rather than throwing, when the stored item is not a
            // PatrollingProfile.
            get { return base[id] as PatrollingProfile; }
        }

        /// <summary>
        /// Add Patrolling profile
        /// </summary>
        public PatrollingProfile Add(Guid patrollingProfileId, Guid deviceId, string name, string description, string profileXml)
        {
            // AddPatrollingProfilesRow creates the row and appends it to the table; both GUIDs are
            // stored as text, not as Guid values.
            return Add(_configurationManager.Dataset.PatrollingProfiles.AddPatrollingProfilesRow(
                DateTime.UtcNow,
                patrollingProfileId.ToString(),
                deviceId.ToString(),
                name,
                description,
                profileXml)) as PatrollingProfile;
        }

        protected override IConfigurationItem GetInstance(DataRow row)
        {
            return new PatrollingProfile(_configurationManager, row as ConfigurationDataSet.PatrollingProfilesRow);
        }

        public void RemoveProfilesForDevice(Guid deviceID)
        {
            try
            {
                // IDs are gathered first and removed in a second loop, because removing inside the
                // first foreach would change Values while it is being enumerated.
                ArrayList keys = new ArrayList();
                foreach(PatrollingProfile patrollingProfile in Values)
                {
                    if(patrollingProfile.IDDevice == deviceID)
                        keys.Add(patrollingProfile.ID);
                }
                foreach(Guid id in keys)
                    Remove(id);
            }
            catch(RowNotInTableException)  {
                // must be called from RemoveCascaded when item is already deleted
            }
        }

        public List<string> ContainsPreset(Guid deviceId, string presetKey)
        {
            // Holds profile names, not IDs; it stays empty when no profile of the device uses the
            // preset.
            List<string> patrollingProfilesWithPreset = new List<string>();
            foreach(PatrollingProfile patrollingProfile in Values)
            {
                try
                {
                    // Reading IDDevice from a row that is no longer in its table throws
                    // RowNotInTableException, so such profiles are skipped.
                    if(patrollingProfile.IDDevice != deviceId)
                        continue;
                }
                catch(RowNotInTableException)  {
                    continue;
                }

                // Each profile gets its own schema object with a new Guid, and its presets are
                // read in by LoadXml.
                PatrollingSchema schema = new PatrollingSchema(Guid.NewGuid());
                schema.LoadXml(patrollingProfile.DefinitionAsXml);
                if (schema.ContainsPreset(presetKey))
                    patrollingProfilesWithPreset.Add(patrollingProfile.Name);
            }
            return patrollingProfilesWithPreset;
        }

        public void RemovePreset(Guid deviceId, string presetKey)
        {
            foreach(PatrollingProfile patrollingProfile in Values)
            {
                try
                {
                    if(patrollingProfile.IDDevice != deviceId)
                        continue;
                }
                catch(RowNotInTableException)  {
                    continue;
                }

                PatrollingSchema schema = new PatrollingSchema(Guid.NewGuid());
                schema.LoadXml(patrollingProfile.DefinitionAsXml);
                // The XML is written back for every profile of the device, whether or not it held
                // the preset.
                schema.RemovePreset(presetKey);
                patrollingProfile.DefinitionAsXml = schema.ToXml();
            }
        }

        public void ChangePresetKey(Guid deviceId, string oldPresetKey, string newPresetKey)
        {
            foreach(PatrollingProfile patrollingProfile in Values)
            {
                try
                {
                    if(patrollingProfile.IDDevice != deviceId)
                        continue;
                }
                catch(RowNotInTableException)  {
                    continue;
                }

                PatrollingSchema schema = new PatrollingSchema(Guid.NewGuid());
                schema.LoadXml(patrollingProfile.DefinitionAsXml);
                // The rename happens only when the old key is present, but the write-back below
                // still runs for each profile of the device.
                if (schema.ContainsPreset(oldPresetKey))
                    schema.ChangePresetKey(oldPresetKey, newPresetKey);
                patrollingProfile.DefinitionAsXml = schema.ToXml();
            }
        }
    }
}
