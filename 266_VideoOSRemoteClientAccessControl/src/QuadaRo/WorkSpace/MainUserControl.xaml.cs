/*
 * Code-behind of the workspace main control, which keeps its tab list from ending up with no
 * selection.
 */
using System.Windows.Controls;

namespace VideoOS.RemoteClient.AccessControl.QuadaRo.WorkSpace
{
    /// <summary>
    /// Interaction logic for MainUserControl.xaml
    /// </summary>
    public partial class MainUserControl
    {
        public MainUserControl()
        {
            InitializeComponent();
        }

        private void WorkspaceTabList_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A change that adds nothing, e.g. a deselect, is undone by reselecting the first
            // removed item.
            if (e.AddedItems.Count == 0)
            {
                ((ListBox)e.OriginalSource).SelectedItem = e.RemovedItems[0];
            }
        }
    }
}
