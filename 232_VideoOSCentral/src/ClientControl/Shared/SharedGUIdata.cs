using System.Windows.Forms;
using VideoOS.Central.ClientControl.Util;

namespace VideoOS.Central.ClientControl.Shared
{
    public class SharedGUIdata
    {
        static public SharedGUIdata Instance { get; private set; }

        public string helpFileName = "";

        public SharedGUIdata(string ProjectName)
        {
            // Each new instance replaces Instance, so the last one constructed wins.
            Instance = this;
        }
        
        public void HelpRequested(Control control)
        {
            // Topic opened when the control's Tag holds no ControlTag.
            int cmdId = 15;

            if (control.Tag != null && control.Tag is ControlTag)
            {
                ControlTag temp = (ControlTag)control.Tag;
                cmdId = temp.helpId;
            }

            Help.ShowHelp(control, helpFileName, HelpNavigator.TopicId, "" + cmdId);
        }
    }
}
