using System.Windows.Forms;

namespace VideoOS.RemoteClient.Plugin.Carrousel
{
    /// <summary>
    /// Derived from Microsoft's out-of-the-box DataGridView object
    /// </summary>
    public class SetupDataGridView : DataGridView
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public SetupDataGridView()
        {
            // The grid draws no border of its own.
            BorderStyle = BorderStyle.None;
            // ResizeRedraw repaints the whole grid on every resize instead of only the newly
            // exposed area.
            this.SetStyle(ControlStyles.ResizeRedraw, true);
        }
    }
}
