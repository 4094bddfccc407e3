using System;
using System.Drawing;

namespace VideoOS.Platform.Admin
{
    /// <summary>
    /// A class that wraps around context menu items that is to be added to a custom context menu in Smart Client's Context Menu Tool.
    /// </summary>
    public class ContextMenuItem
    {
        /// <summary>
        /// The displayed name of the context menu item in the context menu.
        /// </summary>
        public virtual string DisplayName
        { get; set; }

        /// <summary>
        /// Icon shown to the left of the context menu item in the context menu
        /// </summary>
        public virtual Image Icon
        { get; set; }

        /// <summary>
        /// IsContextMenuValid is called by the Smart Client to figure 
        /// out if the specific menu item should be added to the tree view of the context menu tool.
        /// </summary>
        /// <returns>true to signal don't show in Context Menu Tool</returns>
        public virtual bool IsContextMenuValid()
        {
            // The base item is always reported as valid.
            return true;
        }

        /// <summary>
        /// Event that fires when the context menu item has been clicked.
        /// </summary>
        public event EventHandler OnClickEvent;

        /// <summary>
        /// Method to fire the on click event. Used internally by the Smart Client.
        /// </summary>
        public void FireOnClickEvent()
        {
            // Does nothing when no handler is attached.
            if (OnClickEvent != null)
                OnClickEvent(this, new EventArgs());
        }
    }
}
