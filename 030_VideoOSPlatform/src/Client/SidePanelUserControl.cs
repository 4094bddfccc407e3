using System.Windows.Forms;

namespace VideoOS.Platform.Client
{
    /// <summary>
    ///     To generate user control displaging on side panel (left or list of plugins) of Client.
    /// </summary>
    public class SidePanelUserControl : UserControl
    {
        /// <summary>
        /// Init if associated with SidePanelPlugin
        /// </summary>
        public virtual void Init()
        {
        }

        /// <summary>
        /// Close if associated with SidePanelPlugin
        /// </summary>
        public virtual void Close()
        {
        }
    }
}
