/*
 * Base view model that raises PropertyChanged for a property name. Subclasses call
 * NotifyPropertyChanged from a setter, and CallerMemberName fills in the setter's property name
 * when none is passed; with no subscribers the call does nothing.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace VideoOS.Platform.UI.ViewModel
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        #region Property Changed Event
        public event PropertyChangedEventHandler PropertyChanged;
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "It is ok to use the default here")]
        public void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        public ViewModelBase()
        {
        }
    }
}
