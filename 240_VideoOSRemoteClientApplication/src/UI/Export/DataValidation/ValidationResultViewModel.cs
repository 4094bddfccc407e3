using System.ComponentModel;
using VideoOS.RemoteClient.Application.Data.Export.Validation;

namespace VideoOS.RemoteClient.Application.UI.Export.DataValidation
{
    /// <summary>
    /// This is a wrapper for the ValidationResultData used in the Validation Results Dialog.
    /// The ValidationResultData is designed to be used outside the XP namespace and does
    /// not implement the event PropertyUpdated used within the XP. The result of this is 
    /// that we get validation errors (problem with binding) in the Dialog.
    /// 
    /// The class could be extended with additional properties, but is primarily designed
    /// to be a workaround for the validation problem abowe.
    /// 
    /// This can of course be changed when the dialog (WPF) can work with the ValidationResultData 
    /// directly. 
    /// </summary>
    class ValidationResultViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Wraps ValidationResultData so that the WPF dialog can bind to it with change
        /// notification. Only Description raises PropertyChanged.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public ValidationResultData Model { get; private set; }

        public string Description
        {
            get { return Model.Description;  }
            set
            {
                // Notification fires only on a real change. Model must be non-null, because every
                // access dereferences it.
                if (Model.Description != value)
                {
                    Model.Description = value;
                    NotifyPropertyChanged("Description");
                }
            }
        }

        public ValidationResultViewModel(ValidationResultData data)
        {
            Model = data;
        }

        protected virtual void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
