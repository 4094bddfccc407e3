/*
 * A shared base for the tab view models that exposes notifying busy, error, success and warning
 * state, plus commands that clear each message. Property setters go through SetProperty, which
 * raises PropertyChanged only when the value actually changes. ShowMessage publishes a message box
 * view model and hands back its Response task for the caller to await. SafeCall runs an action
 * through the synchronization service when that service reports synchronization is required, and
 * otherwise runs it in place.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using VideoOS.Common.EnvironmentServices;

namespace VideoOS.ServerConfigurator.CertificateConfigurator.UI
{
    public abstract class TabPageViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts as None rather than null, so bindings always have a view model to read.
        /// </summary>
        private MessageBoxViewModel _messageBoxViewModel = UI.MessageBoxViewModel.None;
        private readonly ISynchronizationService _synchronizationService;
        private string _errorMessage;
        private string _successMessage;
        private string _warningMessage;
        private bool _isBusy;

        public event PropertyChangedEventHandler PropertyChanged;

        public MessageBoxViewModel MessageBoxViewModel
        {
            get => _messageBoxViewModel;
            private set => SetProperty(ref _messageBoxViewModel, value);
        }

        public bool IsBusy
        {
            get => _isBusy;
            protected set => SetProperty(ref _isBusy, value);
        }

        public string ErrorMessage
        {
            get => _errorMessage;
            protected set => SetProperty(ref _errorMessage, value);
        }

        public string SuccessMessage
        {
            get => _successMessage;
            protected set => SetProperty(ref _successMessage, value);
        }

        public string WarningMessage
        {
            get => _warningMessage;
            protected set => SetProperty(ref _warningMessage, value);
        }

        public virtual Visibility Visibility => Visibility.Visible;

        public ICommand ClearSuccessMessage { get; }
        public ICommand ClearErrorMessage { get; }
        public ICommand ClearWarningMessage { get; }
        /// <summary>
        /// The clear commands set an empty string rather than null. A message that was null
        /// therefore still raises one change notification.
        /// </summary>
        protected TabPageViewModel(ISynchronizationService synchronizationService)
        {
            _synchronizationService = synchronizationService;
            ClearSuccessMessage = new CommandHandler(() => { SuccessMessage = string.Empty; });
            ClearErrorMessage = new CommandHandler(() => { ErrorMessage = string.Empty; });
            ClearWarningMessage = new CommandHandler(() => { WarningMessage = string.Empty; });
        }


        public virtual void ShowErrorOrWarning(int errorMessageCode)
        {
        }

        /// <summary>
        /// A null view model is replaced by None, so the returned task comes from None's Response
        /// in that case.
        /// </summary>
        protected Task<MessageBoxResult> ShowMessage(MessageBoxViewModel viewModel)
        {
            MessageBoxViewModel = viewModel ?? UI.MessageBoxViewModel.None;
            return MessageBoxViewModel.Response;
        }

        protected void SafeCall(Action action)
        {
            // The service decides the thread. On the direct path a null action is skipped by the
            // null-conditional call.
            if (_synchronizationService.IsSynchronizationRequired())
            {
                _synchronizationService.Invoke(action);
            }
            else
            {
                action?.Invoke();
            }
        }

        /// <summary>
        /// Uses object.Equals, so equal values are ignored and raise no notification.
        /// CallerMemberName supplies the property name when this is called from a setter.
        /// </summary>
        protected void SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = "")
        {
            if (Equals(field, value))
            {
                return;
            }

            field = value;
            OnPropertyChanged(propertyName);
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
