using System;
using System.Linq;
using System.Windows.Forms;

namespace VideoOS.Platform.Admin
{
    /// <summary>
    /// Derive from this control for the user controls that are shown in the tabs that
    /// are associated with a common item and a plugin.
    /// </summary>
    public class TabUserControl : UserControl
    {
        /// <summary>
        /// Implement this method.
        /// Called right before the UserControl is displayed
        /// </summary>
        public virtual void Init()
        {
            // A no-op by default; overrides need not call the base method.
            ;
        }

        /// <summary>
        /// Implement this method.
        /// Called right after the UserControl is hidden, typically when user selects a tab or closes the 
        /// Environment.SpecificAdminControl
        /// </summary>
        public virtual void Close()
        {
            // A no-op by default.
            ;
        }

        /// <summary>
        /// Condition: use when the UserControl has changed and your done processing the event
        /// </summary>
        public event EventHandler ConfigurationChangedByUser;

        /// <summary>
        /// Fire the ConfigurationChangedByUser event, signaling that changes occurred and should be saved.
        /// </summary>
        public void FireConfigurationChanged()
        {
            // Without subscribers the call does nothing instead of throwing.
            if (ConfigurationChangedByUser != null)
            {
                // The sender is always this control, so handlers can tell which tab changed.
                ConfigurationChangedByUser(this, new EventArgs());
            }
        }

        /// <summary>
        /// Validated the form data and saves the changed made to the item
        /// </summary>
        public virtual bool ValidateAndSave()
        {
            // True by default, so a tab without an override never blocks saving.
            return true;
        }

    }
}
