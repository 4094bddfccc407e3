using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace VideoOS.UI.Common.Automation
{
    /// <summary>
    /// A rich text box that UI automation sees with its name, as the other automation controls of this
    /// assembly (the text view item's text, 040).
    /// </summary>
    public class AutomationRichTextBox : RichTextBox
    {
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new RichTextBoxAutomationPeer(this);
        }
    }
}
