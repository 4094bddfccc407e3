using System;
using System.Collections;
using System.Diagnostics;
using System.Linq;
using System.Data;

namespace VideoOS.Common.Integration.Configuration
{

    /// <summary>
    /// This class contains the properties for a client profile
    /// </summary>
    public class ClientProfile : ICollectionSort
    {
        /// <summary>
        /// This is null when the instance was built with the single-argument constructor.
        /// </summary>
        private ConfigurationManager _configurationManager;
        private ConfigurationDataSet.ClientProfileRow _datarow;

        /// <summary>
        /// Returns the datarow that this object represents
        /// </summary>
        public ConfigurationDataSet.ClientProfileRow DataRow
        {
            [DebuggerStepThrough]
            get { return _datarow; }
        }

        /// <summary>
        /// Returns or sets the unique id of the client profile
        /// </summary>
        public Guid IDClientProfile
        {
            [DebuggerStepThrough]
            get { return new Guid(_datarow.IDClientProfile); }
            [DebuggerStepThrough]
            set { _datarow.IDClientProfile = value.ToString(); }
        }

        /// <summary>
        /// Returns or sets the name of the client profile
        /// </summary>
        public string Name
        {
            [DebuggerStepThrough]
            get { return IsDefaultProfile ? Properties.Resources.ClientProfileDefaultProfileName : _datarow.Name; }
            [DebuggerStepThrough]
            set { _datarow.Name = value; }
        }

        /// <summary>
        /// Returns or sets the description of the client profile
        /// </summary>
        public string Description
        {
            [DebuggerStepThrough]
            get { return IsDefaultProfile ? Properties.Resources.ClientProfileDefaultProfileDescription : _datarow.Description; }
            [DebuggerStepThrough]
            set { _datarow.Description = value; }
        }

        /// <summary>
        /// Returns or sets the time the client profile was last modified
        /// </summary>
        public DateTime LastModified
        {
            [DebuggerStepThrough]
            get { return _datarow.LastModified; }
            [DebuggerStepThrough]
            set { _datarow.LastModified = value; }
        }

        /// <summary>
        /// Returns or sets the time the client profile settings were last modified
        /// </summary>
        public DateTime SettingsLastModified
        {
            [DebuggerStepThrough]
            get { return _datarow.SettingsLastModified; }
            [DebuggerStepThrough]
            set { _datarow.SettingsLastModified = value; }
        }

        /// <summary>
        /// Returns or sets the client profile priority
        /// </summary>
        public int Priority
        {
            [DebuggerStepThrough]
            get { return _datarow.Priority; }
            [DebuggerStepThrough]
            set { _datarow.Priority = value; }
        }

        /// <summary>
        /// Returns or sets whether this is the default client profile or not
        /// </summary>
        public bool IsDefaultProfile
        {
            [DebuggerStepThrough]
            get { return _datarow.DefaultProfile; }
            [DebuggerStepThrough]
            set { _datarow.DefaultProfile = value; }
        }

        /// <summary>
        /// Get the client profile settings represented as a <see cref="ClientProfileSettings"/> object.
        /// </summary>
        /// <returns>The client profile settings</returns>
        public ClientProfileSettings GetClientProfileSettings()
        {
            // The settings are parsed from the row's xml on every call, so the caller gets a fresh
            // object each time.
            return ClientProfileSettings.GetFromXml(_datarow.Settings);
        }

        /// <summary>
        /// Set the client profile settings represening the client profile settings using a <see cref="ClientProfileSettings"/> object.
        /// </summary>
        /// <param name="settings">The client profile settings</param>
        public void SetClientProfileSettings(ClientProfileSettings settings)
        {
            // The whole settings xml is replaced; settings that are not in the argument are
            // dropped.
            _datarow.Settings = ClientProfileSettings.GetAsXml(settings.ToArray());
        }

        #region ICollectionSort Members

        /// <summary>
        /// Implements the ICollectionSort interface
        /// </summary>
        public string DisplaySortKey
        {
            get
            {
                // Sorting uses Name, so the default profile sorts by its localised name.
                return Name;
            }
        }

        /// <summary>
        /// Returns a string representation of ClientProfile
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        #endregion

        /// <summary>
        /// Initializes an instance of ClientProfile
        /// </summary>
        public ClientProfile(ConfigurationDataSet.ClientProfileRow row)
        {
            _configurationManager = null;
            _datarow = row;
        }

        /// <summary>
        /// Initializes an instance of ClientProfile
        /// </summary>
        public ClientProfile(ConfigurationManager manager, ConfigurationDataSet.ClientProfileRow row)
        {
            _configurationManager = manager;
            _datarow = row;
        }

    }

    /// <summary>
    /// This class contains a collection of ClientProfile objects
    /// </summary>
    public class ClientProfiles : DictionaryBase
    {
        private ConfigurationManager _configurationManager;
        private ConfigurationDataSet.ClientProfileDataTable _table;

        /// <summary>
        /// Initializes an instance of ClientProfiles
        /// </summary>
        public ClientProfiles(ConfigurationManager manager)
        {
            _configurationManager = manager;
            // Loading the table must come before the loop, or the dictionary is built from an
            // incomplete table.
            _table = _configurationManager.Dataset.ClientProfile;
            _configurationManager.EnsureTableDataLoaded(_table);

            // Rows the DataTable already marks as deleted are still enumerated, so they are
            // skipped here.
            foreach (DataRow row in _table)
            {
                if (row.RowState == DataRowState.Deleted)
                    continue;
                Add((ConfigurationDataSet.ClientProfileRow)row);
            }
        }

        /// <summary>
        /// Returns the client profile with the specified guid
        /// </summary>
        public ClientProfile this[Guid IDClientProfile]
        {
            // An unknown id returns null rather than throwing.
            get { return (ClientProfile)Dictionary[IDClientProfile]; }
        }

        /// <summary>
        /// Returns the default client profile
        /// </summary>
        public ClientProfile DefaultClientProfile()
        {
            foreach (ClientProfile clientProfile in Values)
            {
                if (clientProfile.IsDefaultProfile)
                    return clientProfile;
            }

            // Returns null when no profile is flagged as default; if several are, the first one
            // enumerated wins.
            return null;
        }

        /// <summary>
        /// Returns a collection with the guid of all client profiles in the identity system
        /// </summary>
        public ICollection Keys
        {
            get { return Dictionary.Keys; }
        }

        /// <summary>
        /// Returns a collection of ClientProfiles
        /// </summary>
        public ICollection Values
        {
            get { return Dictionary.Values; }
        }

        /// <summary>
        /// Performs a lookup in the collection of client profiles returning true if the specified client profile was found
        /// </summary>
        /// <returns>True if the specified client profile exists in the collection</returns>       
        public bool Contains(Guid IDClientProfile)
        {
            return Dictionary.Contains(IDClientProfile);
        }


        /// <summary>
        /// Adds a new ClientProfile to this collection
        /// </summary>
        public ClientProfile Add(ConfigurationDataSet.ClientProfileRow row)
        {
            ClientProfile clientProfile = new ClientProfile(_configurationManager, row);
            // Dictionary.Add throws on a duplicate id, so a row with an id already present is
            // rejected.
            Dictionary.Add(clientProfile.IDClientProfile, clientProfile);
            return clientProfile;
        }

        /// <summary>
        /// Adds a new ClientProfile profile to this collection
        /// </summary>
        public ClientProfile Add(Guid IDClientProfile, string name, string description, int priority, string settings)
        {
            // Both timestamps come from separate UtcNow calls, so they can differ slightly; new
            // profiles are never created as the default.
            ClientProfile clientProfile = new ClientProfile(_configurationManager, _table.AddClientProfileRow(
                IDClientProfile.ToString(),
                name,
                description,
                DateTime.UtcNow,
                priority,
                DateTime.UtcNow, settings, false));
            // The row is added to the table before this line, so if the id is a duplicate the row
            // stays in the table even though the add throws.
            Dictionary.Add(IDClientProfile, clientProfile);
            return clientProfile;
        }

        /// <summary>
        /// Removes an existing client profile
        /// </summary>
        public void Remove(Guid IDClientProfile)
        {
            // Removing an id that is not present does nothing.
            if (!Contains(IDClientProfile))
                return;

            ConfigurationDataSet.ClientProfileRow row = this[IDClientProfile].DataRow;
            Dictionary.Remove(IDClientProfile);
            // The priority must be read before row.Delete, because a deleted row's fields can no
            // longer be read.
            int lastPriority = row.Priority;

            // Don't allow Priority to step over one value, reshuffle profiles
            int newPriority = 0;
            // The row is deleted only after it has been removed from the dictionary, so the loop
            // below never touches it.
            row.Delete();
            // Closes the gap left by the removed priority. For example, removing 2 from 1, 2, 3, 4
            // turns 3 into 2 and 4 into 3.
            foreach (var clientProfile in Values.Cast<ClientProfile>().OrderBy(cp => cp.Priority))
            {
                if (clientProfile.Priority > lastPriority)
                {
                    // Only profiles after the removed one change; each takes the previous
                    // profile's priority plus one.
                    clientProfile.Priority = newPriority + 1;
                }

                // The renumbering follows the previous value, so it also compacts any gaps that
                // come after the removed priority.
                newPriority = clientProfile.Priority;
            }
        }
    }
}
