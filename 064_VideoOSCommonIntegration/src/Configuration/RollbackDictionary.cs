/*
 * Dictionary of configuration items whose entries follow the manager's accept and reject of
 * pending changes. Removals are recorded in a side dictionary. On ChangesRejected, entries whose
 * row has become detached are dropped and recorded removals are put back, while ChangesAccepted
 * just forgets them. Add, Remove and Clear hide the base members with new, so tracking happens
 * only when called through a RollbackDictionary reference.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;

namespace VideoOS.Common.Integration.Configuration
{
    [DebuggerDisplay("{_parent.GetType().Name} ({Count})")]
    public class RollbackDictionary<TKey, TValue> : Dictionary<TKey, TValue>
        where TValue : IConfigurationItemRow
    {
        private ConfigurationManager _configurationManager;
        private Boolean _modified;
        private Dictionary<TKey, TValue> _deletedItems;
        private object _parent;

        /// <summary>
        /// Subscribes to both manager events, so every instance reacts to each accept or reject of
        /// the manager.
        /// </summary>
        public RollbackDictionary(ConfigurationManager configurationManager, object parent)
        {
            _configurationManager = configurationManager;
            _parent = parent;
            _deletedItems = new Dictionary<TKey, TValue>();
            _configurationManager.ChangesAccepted += _configurationManager_ChangesAccepted;
            _configurationManager.ChangesRejected += _configurationManager_ChangesRejected;
            _modified = false;
        }

        #region Dictionary<TKey,TValue> Overrides
        public new void Add(TKey key, TValue value)
        {
            base.Add(key, value);
            _modified = true;
        }

        public new bool Remove(TKey key)
        {
            // The indexer throws KeyNotFoundException for a missing key, so false is returned only
            // when the stored value is null.
            TValue value = this[key];
            if (value != null)
            {
                _modified = true;
                // Only the first removal of a key before an accept or reject is kept, so the
                // original entry is the one restored.
                if (!_deletedItems.ContainsKey(key))
                {
                    _deletedItems.Add(key, value);
                }
                return base.Remove(key);
            }
            return false;
        }

        public new void Clear()
        {
            // Keys are copied to a list first because each Remove changes the dictionary; going
            // through Remove records every entry for rollback.
            Keys.ToList().ForEach(k => Remove(k));
        }
        #endregion

        #region Save/Undo Change Event Handling
        private void _configurationManager_ChangesRejected(object sender, EventArgs e)
        {
            if (_modified)
            {
                List<TKey> rowsToRemove = new List<TKey>();
                foreach (KeyValuePair<TKey, TValue> kvp in this)
                {
                    // Keys are collected and removed after the loop, since the dictionary cannot
                    // change while it is enumerated.
                    if (kvp.Value.DataRow.RowState == DataRowState.Detached)
                    {
                        rowsToRemove.Add(kvp.Key);
                    }
                }

                rowsToRemove.ForEach(i => base.Remove(i));

                foreach (KeyValuePair<TKey, TValue> kvp in this._deletedItems)
                {
                    // Replaces any entry added again under a key removed earlier; an entry whose
                    // row was detached (added and removed since the last accept) is not restored.
                    if (kvp.Value.DataRow.RowState != DataRowState.Detached)
                        base[kvp.Key] = kvp.Value;
                }
                _deletedItems.Clear();
                _modified = false;
            }
        }

        private void _configurationManager_ChangesAccepted(object sender, EventArgs e)
        {
            if (_modified)
            {
                _deletedItems.Clear();
                _modified = false;
            }
        }
        #endregion
    }
}
