using System.Drawing;
using VideoOS.Administration.Controls;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Shows the time profiles; the rule picker reads the one selected after OK.
    /// </summary>
    public class DialogTimeProfile : DialogPickerBase
    {
        public DialogTimeProfile()
        {
            TimeProfileTree = new TimeProfileTree();
            SetContent(TimeProfileTree, new Size(320, 400));
        }

        public TimeProfileTree TimeProfileTree { get; }
    }
}
