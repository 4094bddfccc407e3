using System.Windows.Forms;

namespace VideoOS.Platform.Admin
{
    /// <summary>
    /// Derive from this UserControl for the user controls that are displayed when
    /// nodes are added to the toolsoptions admin tree plugin item
    /// </summary>
    public class ToolsOptionsDialogUserControl : UserControl
    {
        /// <summary>
        /// Init - Called right before the UserControl is displayed
        /// Similar to the UserControl Init(), you should implement this method
        /// </summary>
        public virtual void Init()
        {
            // A no-op by default; overrides need not call the base method.
            ;
        }

        /// <summary>
        /// Close - Called right after the UserControl is hidden
        /// Similar to the UserControl Close(), you should implement this method
        /// </summary>
        public virtual void Close()
        {
            // A no-op by default.
            ;
        }
    }
}
