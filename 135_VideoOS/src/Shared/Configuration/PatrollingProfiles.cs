using System;
using System.Collections;
using System.Data;
using VideoOS.Shared.Configuration.DataSet;

namespace VideoOS.Shared.Configuration
{
    /// <summary>
    /// Contains a collection of <see cref="PatrollingProfile">PatrollingProfiles</see>.
    /// </summary>
    public class PatrollingProfiles : CollectionBase
    {
        /// <summary>
        /// Creates a new instance of <see cref="PatrollingProfiles"/>.
        /// </summary>
        public PatrollingProfiles(ConfigurationManager manager)
            : base(manager, manager.Dataset.PatrollingProfiles, manager.PatrollingProfileGroups)
        {
        }

        /// <summary>
        /// Gets the <see cref="PatrollingProfiles"/> that has the specified ID.
        /// </summary>
        public PatrollingProfile this[Guid ID]
        {
            get { return base[ID] as PatrollingProfile; }
        }

        /// <summary>
        /// Adds the PatrollingProfile with the specified parameters to the collection.
        /// A string.Empty value can be specified for the ProfileXml, if not already known at the moment.
        /// </summary>
        public PatrollingProfile Add(Guid IDPatrollingProfile, Guid deviceID, string name, string description, string profileXml)
        {
            // The row is added to the dataset first and then wrapped through the base Add.
            return Add(_configurationManager.Dataset.PatrollingProfiles.AddPatrollingProfilesRow(DateTime.UtcNow, IDPatrollingProfile.ToString(), deviceID.ToString(), name, description, profileXml)) as PatrollingProfile;
        }

        /// <summary>
        /// Gets an instance of the parameter CollectionMemberType.
        /// </summary>
        /// <param name="row">The row containing the data necessary to build a CollectionMemberType.</param>
        /// <returns>An instance of CollectionMemberType.</returns>
        public override IConfigurationItem GetInstance(DataRow row)
        {
            return new PatrollingProfile(_configurationManager, row as ConfigurationDataSet.PatrollingProfilesRow);
        }

        /// <summary>
        /// Remove all profiles for a given device.
        /// </summary>
        public void RemoveProfilesForDevice(Guid deviceID)
        {
            // Ids are collected first because removing entries while enumerating Values would
            // break the enumeration.
            ArrayList list = new ArrayList();
            foreach (PatrollingProfile profile in this.Values)
            {
                if (profile.IDDevice == deviceID)
                {
                    list.Add(profile.ID);
                }
            }
            foreach (Guid guid in list)
            {
                Remove(guid);
            }
        }

        /// <summary>
        /// Check if a profile contains a specific preset.
        /// </summary>
        /// <param name="deviceId">Device reference</param>
        /// <param name="presetName">Preset name</param>
        /// <returns>The names of the profiles containing the preset</returns>
        public ArrayList ContainsPreset(Guid deviceId, string presetName)
        {
            ArrayList list = new ArrayList();
            foreach (PatrollingProfile profile in this.Values)
            {
                if (profile.IDDevice != deviceId)
                    continue;
                // A throwaway schema is built only to parse the stored XML; its new Guid is not
                // used afterwards.
                Patrolling.PatrollingSchema schema = new VideoOS.Shared.Patrolling.PatrollingSchema(Guid.NewGuid());
                // The XML is parsed for every profile of the device, so a bad definition throws
                // and stops the whole search.
                schema.LoadXml(profile.DefinitionAsXml);
                
                // Collects profile names, not ids, so two profiles with the same name both appear.
                if (schema.ContainsPreset(presetName))
                    list.Add(profile.Name);
            }
            return list;
        }

        /// <summary>
        /// Remove preset from profile.
        /// </summary>
        /// <param name="deviceId">Device reference</param>
        /// <param name="presetName">Preset name</param>
        public void RemovePreset(Guid deviceId, string presetName)
        {
            foreach (PatrollingProfile profile in this.Values)
            {
                if (profile.IDDevice != deviceId)
                    continue;

                Patrolling.PatrollingSchema schema = new VideoOS.Shared.Patrolling.PatrollingSchema(Guid.NewGuid());
                schema.LoadXml(profile.DefinitionAsXml);
                // Written back for every profile of the device, even ones that never held the
                // preset.
                schema.RemovePreset(presetName);
                profile.DefinitionAsXml = schema.ToXml();
            }
        }

        /// <summary>
        /// Change preset name in profiles.
        /// </summary>
        /// <param name="deviceId">Device reference</param>
        /// <param name="oldPresetName">The old presetname</param>
        /// <param name="newPresetName">The new presetname</param>
        public void ChangePresetName(Guid deviceId, string oldPresetName, string newPresetName)
        {
            foreach (PatrollingProfile profile in this.Values)
            {
                if (profile.IDDevice != deviceId)
                    continue;

                Patrolling.PatrollingSchema schema = new VideoOS.Shared.Patrolling.PatrollingSchema(Guid.NewGuid());
                schema.LoadXml(profile.DefinitionAsXml);
                if (schema.ContainsPreset(oldPresetName))
                {
                    schema.ChangePresetName(oldPresetName, newPresetName);
                }
                // Always update, even if not requested
                profile.DefinitionAsXml = schema.ToXml();
            }
        }
    }
}
