/*
 * View model that tracks whether a dialog is open and lazily holds a second WindowViewModel of its
 * own.
 */
namespace VideoOS.Platform.UI.ViewModel
{
    public class WindowViewModel : ViewModelBase
    {
        private WindowViewModel _windowViewModel;
        private bool _isDialogOpen;
        /// <summary>
        /// Raises PropertyChanged on every set, even when the value does not change.
        /// </summary>
        public bool IsDialogOpened
        {
            get => _isDialogOpen;
            set
            {
                _isDialogOpen = value;
                NotifyPropertyChanged("IsDialogOpened");
            }
        }
        /// <summary>
        /// Creates its WindowViewModel on the first read and returns that same object until Clean
        /// clears it, after which the next read creates a fresh one.
        /// </summary>
        public WindowViewModel MainApplicationViewModel
        {
            get
            {
                if(_windowViewModel == null)
                    _windowViewModel = new WindowViewModel();
                return _windowViewModel;
            }
        }

        internal void Clean()
        {
            _windowViewModel = null;
        }
    }

    
}
