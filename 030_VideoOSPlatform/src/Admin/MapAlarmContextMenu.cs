using System.Drawing;

namespace VideoOS.Platform.Admin
{
    /// <summary>
    /// Simple Context menu class used by Map class (Smart Client, Management Client and Management Application)
    /// </summary>
    public class MapAlarmContextMenu
    {
        private Icon _icon;
        /// <summary>
        /// Unchecked, not checkable and enabled until changed.
        /// </summary>
        bool _isChecked = false;
        bool _isCheckable = false;
        bool _enabled = true;

        /// <summary>
        /// Initializes a new instance of MapAlarmContextMenu.
        /// </summary>
        /// <param name="displayName"></param>
        /// <param name="command"></param>
        /// <param name="icon"></param>
        public MapAlarmContextMenu(string displayName, string command, Icon icon)
        {
            // The icon may be null; it is stored as given.
            this._icon = icon;
            this.DisplayName = displayName;
            this.Command = command;
        }

        /// <summary>
        /// Icon for the context menu item
        /// </summary>
        public virtual Icon Icon
        {
            get { return this._icon; }
            set { this._icon = value; }
        }

        /// <summary>
        /// Text that will be displayed in the context menu for this command.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// The command associated with this context menu item.
        /// </summary>
        public string Command { get; set; }

        #region Working

        /// <summary>
        /// Gets or sets a value indicating whether this instance is enabled.
        /// </summary>
        /// <value><c>true</c> if this instance is enabled; otherwise, <c>false</c>.</value>
        public virtual bool Enabled
        {
            get { return this._enabled; }
            set { this._enabled = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is checked.
        /// </summary>
        /// <value><c>true</c> if this instance is checked; otherwise, <c>false</c>.</value>
        public virtual bool IsChecked
        {
            get { return this._isChecked; }
            set { this._isChecked = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is checkable.
        /// </summary>
        /// <value><c>true</c> if this instance is checkable; otherwise, <c>false</c>.</value>
        public virtual bool IsCheckable
        {
            get { return this._isCheckable; }
            set { this._isCheckable = value; }
        }

        #endregion
    }
}
