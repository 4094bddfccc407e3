using System.ComponentModel;

namespace VideoOS.Administration.WpfControls
{
    /// <summary>
    /// Base ViewModel implementation with the basic notification support
    /// </summary>
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the PropertyChanged event for the provided property name
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Blank names are dropped, so this cannot raise a change for all properties at once.
            if (string.IsNullOrWhiteSpace(propertyName))
                return;

            PropertyChangedEventArgs args = new PropertyChangedEventArgs(propertyName);
            // A local copy keeps a handler removed between the null check and the call from
            // causing a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, args);
            }
        }
    }
}
