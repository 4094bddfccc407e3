/*
 * A WinForms options page with empty Init and Close hooks that derived pages can override.
 */
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.Platform.Client
{            
    public class OptionsDialogUserControl : System.Windows.Forms.UserControl
    {
        public OptionsDialogUserControl()
        {
        }

        public virtual void Init()
        {
        }

        public virtual void Close()
        {
        }
    }
}
