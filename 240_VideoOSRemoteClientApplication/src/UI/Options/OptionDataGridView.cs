/*
 * A DataGridView subclass that adds no behavior of its own.
 */
using System.Windows.Forms;

namespace VideoOS.RemoteClient.Application.UI.Options
{
    public class OptionDataGridView : DataGridView
    {
        public OptionDataGridView()
        { }
    }
}
