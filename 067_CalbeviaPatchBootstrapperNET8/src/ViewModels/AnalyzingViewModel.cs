/*
 * Backs the analyzing screen with an IsActive flag that starts true and is cleared when the view
 * is deactivated, raising PropertyChanged only when the value actually changes.
 */
using Calbevia.Patch.Bootstrapper.NET8.Services;

namespace Calbevia.Patch.Bootstrapper.NET8.ViewModels
{
    public class AnalyzingViewModel : ViewModelBase
    {
        public bool IsActive
        {
            get => _isActive;

            set
            {
                if (_isActive != value)
                {
                    _isActive = value;
                    OnPropertyChanged(nameof(IsActive));
                }
            }
        }
        
        private bool _isActive = true;

        /// <summary>
        /// The parameterless constructor hides the shared main-window buttons, while the
        /// constructor that takes details leaves HideMainButtons at its default of false.
        /// </summary>
        public AnalyzingViewModel() : base(ViewTypes.AnalyzingView)
        {
            HideMainButtons = true;
        }

        public AnalyzingViewModel(string details = null) : base(ViewTypes.AnalyzingView, details)
        {
        }

        public void Analyze()
        {
        }

        public override void OnViewDeactivated()
        {
            IsActive = false;
        }
    }
}
