using System.Windows.Forms;

namespace VideoOS.Central.ClientControl.Util
{
    /// <summary>
    /// Stored in a control's Tag so that HelpRequested opens topic helpId.
    /// </summary>
    public class ControlTag
    {
        public int helpId;

        public ControlTag(int helpId)
        {
            this.helpId = helpId;
        }
    }
}
