using Microsoft.Practices.Prism.Mvvm;
using VideoOS.Mobile.UI.Interfaces;

namespace VideoOS.Mobile.UI.ViewModel.MVVM
{
    /// <summary>
    /// Base of the views' view models: properties set through SetProperty tell the view of their change.
    /// </summary>
    public abstract class ViewModelBase : BindableBase, IViewModelBase
    {
    }
}
