/*
 * Bridges the Service to the dialog window. It mirrors the Service's status text into a bindable
 * property and forwards start and stop requests to the Service.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace VideoOS.LogServer.UI
{
    internal class ServiceWindowViewModel : INotifyPropertyChanged
    {
        private readonly Service _logService;
        private string _statusText;

        public event PropertyChangedEventHandler PropertyChanged;

        public string StatusText
        {
            get => _statusText;
            private set => SetProperty(ref _statusText, value);
        }


        public ServiceWindowViewModel(Service logService)
        {
            _logService = logService;
            // The handler is attached for the view model's lifetime, so every StatusChanged raised
            // by the Service updates StatusText.
            _logService.StatusChanged += (s, e) => { StatusText = e.StatusText; };
        }


        public void StartService()
        {
            _logService.Start();
        }

        public void StopService()
        {
            _logService.Stop();
        }

        /// <summary>
        /// Raises PropertyChanged only when the value actually changes; CallerMemberName supplies
        /// "StatusText" as the property name.
        /// </summary>
        private void SetProperty(ref string field, string value, [CallerMemberName] string propertyName = "")
        {
            if (field == value)
            {
                return;
            }

            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
