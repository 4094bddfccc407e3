/*
 * Holds the installation screen's bindable state: whether it is started and in install mode, an
 * overall and a current progress value, the current step text and a setup details string. Each
 * setter stores the value and raises PropertyChanged only when it differs. Deactivating the view
 * clears IsStarted after the base bookkeeping.
 */
using Calbevia.Patch.Bootstrapper.NET8.Services;

namespace Calbevia.Patch.Bootstrapper.NET8.ViewModels
{
    public class InstallationViewModel : ViewModelBase
    {
        public bool IsStarted
        {
            get => _isStarted;
            set
            {
                if (_isStarted != value)
                {
                    _isStarted = value;
                    OnPropertyChanged(nameof(IsStarted));
                }
            }
        }

        public bool IsInInstallMode
        {
            get => _isInInstallMode;
            set
            {
                if (_isInInstallMode != value)
                {
                    _isInInstallMode = value;
                    OnPropertyChanged(nameof(IsInInstallMode));
                }
            }
        }

        public int OveralProgress
        {
            get => _overalProgress;
            set
            {
                if (_overalProgress != value)
                {
                    _overalProgress = value;
                    OnPropertyChanged(nameof(OveralProgress));
                }
            }
        }

        public string CurrentText
        {
            get => _currentText;
            set
            {
                if (_currentText != value)
                {
                    _currentText = value;
                    OnPropertyChanged(nameof(CurrentText));
                }
            }
        }

        public int CurrentProgress
        {
            get => _currentProgress;
            set
            {
                if (_currentProgress != value)
                {
                    _currentProgress = value;
                    OnPropertyChanged(nameof(CurrentProgress));
                }
            }
        }

        public string SetupDetails
        {
            get => _setupDetails;
            set
            {
                if (_setupDetails != value)
                {
                    _setupDetails = value;
                    OnPropertyChanged(nameof(SetupDetails));
                }
            }
        }

        private int _currentProgress;
        /// <summary>
        /// Both progress values start at 0, and their setters apply no range check, so any int a
        /// caller assigns is stored as given.
        /// </summary>
        private int _overalProgress;
        private bool _isInInstallMode;
        private string _setupDetails = "Appying hotfix KB0001";
        /// <summary>
        /// Starts true, so the IsStarted assignment in the constructor finds no change and raises
        /// no notification.
        /// </summary>
        private bool _isStarted = true;
        private string _currentText;

        public InstallationViewModel() : base(ViewTypes.InstallationView)
        {
            IsStarted = true;
        }

        /// <summary>
        /// Calls the base first so IsActivated is cleared, then sets IsStarted to false, which
        /// notifies bindings only if it was still true.
        /// </summary>
        public override void OnViewDeactivated()
        {
            base.OnViewDeactivated();
            IsStarted = false;
        }
    }
}
