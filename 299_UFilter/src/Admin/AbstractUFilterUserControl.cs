using System;
using UFilterCommon;
using VideoOS.Platform.Admin;

namespace UFilter.Admin
{
    /// <summary>
    /// One tab of a U-Filter configuration item. UFilterItemManager fills every tab from the same
    /// config, lets every tab write its part back on save, and listens to each tab's changes.
    /// </summary>
    public abstract class AbstractUFilterUserControl : DetailedUserControl
    {
        /// <summary>
        /// Raised when the user edits a value, so the Management Client enables saving.
        /// </summary>
        internal event EventHandler ConfigurationChangedByUser;

        internal abstract void FillContent(UFilterConfig config);

        internal abstract void UpdateItem(UFilterConfig config);

        internal abstract void ClearContent();

        protected void OnUserChange(object sender, EventArgs e)
        {
            ConfigurationChangedByUser?.Invoke(this, e);
        }
    }
}
