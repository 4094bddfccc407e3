/*
 * Holds per-column layout keyed by column name: display position, width and visibility.
 * TransactViewItem fills the three dictionaries from its columnproperties XML node and writes them
 * back.
 */
using System.Collections.Generic;

namespace VideoOS.RemoteClient.Plugin.Transact.Base
{
    public class ColumnProperties
    {
        private Dictionary<string, int> _visiblePosition = new Dictionary<string, int>();
        private Dictionary<string, int> _columnWidth = new Dictionary<string, int>();
        private Dictionary<string, bool> _visible = new Dictionary<string, bool>();
        #region Public Properties

        /// <summary>
        /// Serialization walks these keys and looks each one up in Visible and ColumnWidth, so all
        /// three dictionaries must share the same keys.
        /// </summary>
        public Dictionary<string, int> VisiblePosition
        {
            get { return this._visiblePosition; }
            set { this._visiblePosition = value; }
        }

        public Dictionary<string, bool> Visible
        {
            get { return this._visible; }
            set { this._visible = value; }
        }

        public Dictionary<string, int> ColumnWidth
        {
            get { return this._columnWidth; }
            set { this._columnWidth = value; }
        }


        #endregion
    }
}
