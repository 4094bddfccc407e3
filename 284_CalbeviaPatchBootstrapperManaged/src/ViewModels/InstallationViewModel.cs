/*
 * Holds the installation page's bindable state and notifies listeners whenever either property is
 * set.
 */
using System.ComponentModel;

namespace Calbevia.Patch.Bootstrapper.ManagedApplication.ViewModels
{
    /// <summary>
    /// What the installation page shows: the current step and the overall progress in percent.
    /// </summary>
    public class InstallationViewModel : INotifyPropertyChanged
    {
        private string _setupDetails;
        private int _progress;

        public event PropertyChangedEventHandler PropertyChanged;

        public string SetupDetails
        {
            get => _setupDetails;
            set
            {
                _setupDetails = value;
                // Raised on every set, even when the value is unchanged.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SetupDetails)));
            }
        }

        public int Progress
        {
            get => _progress;
            set
            {
                // No range is enforced; the value is stored and announced as given.
                _progress = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Progress)));
            }
        }
    }
}
