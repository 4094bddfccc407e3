using System.Drawing;
using VideoOS.Administration.Controls;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Shows the plug-in tree; the rule picker reads the plug-ins checked in it after OK.
    /// </summary>
    public class DialogPlugin : DialogPickerBase
    {
        public DialogPlugin()
        {
            PluginTree = new PluginTree();
            SetContent(PluginTree, new Size(320, 400));
        }

        public PluginTree PluginTree { get; }
    }
}
