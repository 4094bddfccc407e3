/*
 * Lists and edits the recorder plugins linked to one recorder through rows in the
 * RecorderPluginRecorder link table. BuildDictionary finds the recorder's link rows and resolves
 * each plugin ID through the manager's RecorderPlugins, keying the results by plugin ID. Add and
 * Remove change only link rows, never plugin rows, and Contains and Clear rebuild the dictionary
 * to see the current links.
 */
using System;
using System.Collections;

namespace VideoOS.Common.Integration.Configuration
{
    public class RecorderPluginMembers : MembersBase
    {
        private ConfigurationManager _manager;
        private ConfigurationDataSet.RecorderPluginRecorderDataTable _table;
        private Recorder _recorder;

        public RecorderPluginMembers(ConfigurationManager manager, Recorder recorder)
        {
            _manager = manager;
            _table = _manager.Dataset.RecorderPluginRecorder;
            _recorder = recorder;
            // Loads the link table before any lookup, so FindByRecorder sees its rows.
            _manager.EnsureTableDataLoaded(_table);
        }

        #region abstract Members implementation
        protected override Hashtable BuildDictionary()
        {
            Hashtable members = new Hashtable();
            ConfigurationDataSet.RecorderPluginRecorderRow[] rows = _table.FindByRecorder(_recorder.ID);
            foreach (ConfigurationDataSet.RecorderPluginRecorderRow row in rows)
            {
                RecorderPlugin member = _manager.RecorderPlugins[new Guid(row.IDRecorderPlugin)];
                // Link rows whose plugin cannot be resolved are skipped.
                if (member != null)
                {
                    members.Add(member.ID, member);
                }
            }
            return members;
        }
        #endregion

        #region public methods
        public void Add(RecorderPlugin recorderPlugin)
        {
            ConfigurationDataSet.RecorderPluginRecorderRow row = _table.FindByIDRecorderPluginIDRecorder(recorderPlugin.ID.ToString(), _recorder.ID.ToString());
            // An existing link is left untouched, so repeated Add calls create only one row; a new
            // row is stamped with the current UTC time.
            if (row == null)
                _table.AddRecorderPluginRecorderRow(DateTime.UtcNow, recorderPlugin.ID.ToString(), _recorder.ID.ToString());
        }

        public bool Contains(RecorderPlugin recorderPlugin)
        {
            return BuildDictionary().ContainsKey(recorderPlugin.ID);
        }

        public bool Contains(Guid IDRecorderPlugin)
        {
            return BuildDictionary().ContainsKey(IDRecorderPlugin);
        }

        public void Remove(RecorderPlugin recorderPlugin)
        {
            ConfigurationDataSet.RecorderPluginRecorderRow row = _table.FindByIDRecorderPluginIDRecorder(recorderPlugin.ID.ToString(), _recorder.ID.ToString());
            if (row == null)
                return;
            // DataRow.Delete removes a row added since the last AcceptChanges and otherwise marks
            // it as deleted.
            row.Delete();
        }

        public void Clear()
        {
            BuildDictionary();
            // Values builds a separate Hashtable, so deleting link rows inside the loop does not
            // change the collection being enumerated.
            foreach (RecorderPlugin recorderPlugin in Values)
            {
                Remove(recorderPlugin);
            }
        }
        #endregion

    }
}
