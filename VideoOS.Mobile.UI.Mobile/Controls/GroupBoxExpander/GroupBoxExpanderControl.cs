using System.Windows.Controls;

namespace VideoOS.Mobile.UI.Controls.GroupBoxExpander
{
    /// <summary>
    /// A group of settings that the user can fold away (237's 2-step verification providers); open at first.
    /// </summary>
    public class GroupBoxExpanderControl : Expander
    {
        public GroupBoxExpanderControl()
        {
            IsExpanded = true;
        }
    }
}
