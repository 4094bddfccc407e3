/*
 * Exposes a toolbar's button view models as one observable collection made with the instance;
 * callers change its contents but cannot replace it.
 */
using System.Collections.ObjectModel;

namespace VideoOS.RemoteClient.Application.UI.Panel.Controls
{
    public class PanelToolBarViewModel
    {
        private ObservableCollection<PanelToolBarButtonViewModel> _items = new ObservableCollection<PanelToolBarButtonViewModel>();
        public ObservableCollection<PanelToolBarButtonViewModel> Items
        {
            get { return _items; }
        }
    }
}
