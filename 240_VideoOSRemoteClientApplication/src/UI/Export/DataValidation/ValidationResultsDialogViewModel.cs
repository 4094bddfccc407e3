/*
 * A view model for the validation results dialog. It exposes the results list and the application
 * icon for binding. The collection is created once in the constructor and its setter is private,
 * so a binding always sees the same instance. Results are shown by adding items to the collection,
 * not by replacing it.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Media;
using VideoOS.RemoteClient.Application.Controllers;

namespace VideoOS.RemoteClient.Application.UI.Export.DataValidation
{
    class ValidationResultsDialogViewModel : INotifyPropertyChanged
    {
        public ValidationResultsDialogViewModel()
        {
            ValidationResults = new ObservableCollection<ValidationResultViewModel>();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public static ImageSource WindowIcon => Controllers.OemResourceController.Instance.ApplicationIcon;

        public ObservableCollection<ValidationResultViewModel> ValidationResults { get; private set; }

        /// <summary>
        /// Raises `PropertyChanged` only when a handler is attached.
        /// </summary>
        protected virtual void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
