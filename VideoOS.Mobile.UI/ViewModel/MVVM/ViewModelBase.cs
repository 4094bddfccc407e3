using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using VideoOS.Mobile.UI.Interfaces;

namespace VideoOS.Mobile.UI.ViewModel.MVVM
{
    /// <summary>
    /// Base of the views' view models: properties set through SetProperty tell the view of their change.
    /// </summary>
    public abstract class ViewModelBase : BindableBase, IViewModelBase
    {
        /// <summary>The command asks its CanExecute again (after the state it depends on changed).</summary>
        protected void RaiseCanExecute(DelegateCommand command)
        {
            command?.RaiseCanExecuteChanged();
        }
    }
}
