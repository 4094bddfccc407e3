/*
 * Wraps one RecorderPluginsRow and exposes its columns as properties that read and write the row
 * directly. The id is kept as text and parsed into a Guid when read. Lists and sorting use the
 * full Name, while DisplayName gives only the last dot-separated part.
 */
using System;

namespace VideoOS.Shared.Configuration
{
    public class RecorderPlugin : ICollectionSort, IConfigurationItem
    {
        ConfigurationManager _configurationManager;
        VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet.RecorderPluginsRow _datarow;

        public RecorderPlugin(ConfigurationManager configurationManager, VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet.RecorderPluginsRow row)
        {
            _configurationManager = configurationManager;
            _datarow = row;
        }

        public VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet.RecorderPluginsRow DataRow
        {
            get { return _datarow; }
        }

        public Guid ID
        {
            get { return new Guid(_datarow.IDRecorderPlugin); }
            set { _datarow.IDRecorderPlugin = value.ToString(); }
        }

        public string Name
        {
            get { return _datarow.Name; }
            set { _datarow.Name = value; }
        }

        public string DisplayName
        {
            get
            {
                // With the name "A.B.Recorder" this returns "Recorder". A name with no dot is
                // returned whole, and a name ending in a dot gives an empty string.
                string[] nameTokens = _datarow.Name.Split('.');
                return nameTokens[nameTokens.Length - 1];
            }
        }

        public string Description
        {
            get { return _datarow.Description; }
            set { _datarow.Description = value; }
        }

        //	The ToString implementation (here the name) is what is shown in CheckListBox lists
        public override string ToString()
        {
            // Returns the full dotted name, not DisplayName.
            return _datarow.Name;
        }

        /// <summary>
        /// The value used in sorting
        /// </summary>
        public string DisplaySortKey
        {
            // Sorts by the full name, so plugins with the same last part are ordered by their
            // prefixes.
            get { return Name; }
        }
    }
}
