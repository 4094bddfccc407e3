using System.Windows.Input;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.UI.Common.WPF.CustomControls
{
    /// <summary>
    /// View model of <see cref="CloseControl"/>: its Close button runs the command with the window as its parameter.
    /// </summary>
    public class CloseControlViewModel : ViewModelBase
    {
        private bool _closeEnabled;

        public CloseControlViewModel(ICommand closeCommand, bool closeEnabled)
        {
            CloseCommand = closeCommand;
            _closeEnabled = closeEnabled;
        }

        public ICommand CloseCommand { get; }

        public bool CloseEnabled
        {
            get { return _closeEnabled; }
            set { SetProperty(ref _closeEnabled, value); }
        }
    }
}
