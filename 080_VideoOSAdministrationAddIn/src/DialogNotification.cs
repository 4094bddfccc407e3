using System.Drawing;
using VideoOS.Administration.Controls;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Shows the notification profiles; the rule picker reads the one selected after OK.
    /// </summary>
    public class DialogNotification : DialogPickerBase
    {
        public DialogNotification()
        {
            NotificationTree = new NotificationTree();
            SetContent(NotificationTree, new Size(320, 400));
        }

        public NotificationTree NotificationTree { get; }
    }
}
