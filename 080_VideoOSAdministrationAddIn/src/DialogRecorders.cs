using System.Drawing;
using VideoOS.Administration.Controls;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Shows the recording servers; the rule picker reads the ones checked (or all of them) after OK.
    /// </summary>
    public class DialogRecorders : DialogPickerBase
    {
        public DialogRecorders()
        {
            RecorderOnlyTree = new RecorderOnlyTree();
            SetContent(RecorderOnlyTree, new Size(320, 400));
        }

        public RecorderOnlyTree RecorderOnlyTree { get; }
    }
}
