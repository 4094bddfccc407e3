using System.Windows.Forms;
using VideoOS.Platform;

namespace VideoOS.Platform.Admin
{
    /// <summary>
    /// Derive from this UserControl for the user control that is displayed when a node that implements IItemManager is selected.
    /// This is similar to the admin 'summary level' user controls.
    /// </summary>
    public class ItemNodeUserControl : UserControl
    {
        /// <summary>
        /// Called right before the UserControl is displayed
        /// </summary>
        /// <param name="item">Current item to display detail view of</param>
        public virtual void Init(Item item)
        {
            // A no-op by default, so overrides need not call the base method.
            ;
        }

        /// <summary>
        /// Called right after the UserControl is hidden, typically when user selects a different node in the tree
        /// </summary>
        public virtual void Close()
        {
            // A no-op by default; resources for the control can be freed here.
            ;
        }
    }
}
