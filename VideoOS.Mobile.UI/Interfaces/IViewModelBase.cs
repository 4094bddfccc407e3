using System.ComponentModel;

namespace VideoOS.Mobile.UI.Interfaces
{
    /// <summary>
    /// A view model that a view binds to.
    /// </summary>
    public interface IViewModelBase : INotifyPropertyChanged
    {
    }
}
