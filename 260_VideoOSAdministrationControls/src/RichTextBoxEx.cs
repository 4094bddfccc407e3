using System.Windows.Forms;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// The read-only rich text box that shows a rule's definition with its links (the rule wizard and the
    /// rule screen, 080).
    /// </summary>
    public class RichTextBoxEx : RichTextBox
    {
        /// <summary>
        /// Lays the scroll bars out again for the text just shown: a rich text box filled while it was
        /// disabled or hidden keeps the scroll bars of its earlier text.
        /// </summary>
        public void FixScrollBars()
        {
            RichTextBoxScrollBars scrollBars = ScrollBars;
            ScrollBars = RichTextBoxScrollBars.None;
            ScrollBars = scrollBars;
        }
    }
}
