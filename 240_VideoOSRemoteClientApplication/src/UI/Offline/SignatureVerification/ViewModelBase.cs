/*
 * Base class that gives view models a PropertyChanged event raised for a named property.
 */
using System.ComponentModel;

namespace VideoOS.RemoteClient.Application.UI.Offline.SignatureVerification
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Null, empty or whitespace names are ignored, so no event is raised for them.
            if (string.IsNullOrWhiteSpace(propertyName))
                return;


            var args = new PropertyChangedEventArgs(propertyName);

            PropertyChangedEventHandler handler = PropertyChanged;
            handler?.Invoke(this, args);
        }

    }
}
