using System.Drawing;
using System.Windows.Forms;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Asks for the text of a rule's log entry (the picker converts its aliases).
    /// </summary>
    public class DialogLogEntry : DialogPickerBase
    {
        private readonly TextBox txtLogText = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical };

        public DialogLogEntry()
        {
            SetContent(txtLogText, new Size(360, 160));
        }

        public string LogText
        {
            get { return txtLogText.Text; }
            set { txtLogText.Text = value; }
        }
    }
}
