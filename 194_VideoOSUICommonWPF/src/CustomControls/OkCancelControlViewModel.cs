/*
 * Holds the OK command given at construction and an OkEnabled flag, true at the start. SetProperty
 * raises change notification for the flag so a bound OK button follows it.
 */
using System.Windows.Input;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.UI.Common.WPF.CustomControls
{
    /// <summary>
    /// View model of <see cref="OkCancelControl"/>; OK starts enabled.
    /// </summary>
    public class OkCancelControlViewModel : ViewModelBase, IOkCancelControlViewModel
    {
        private bool _okEnabled = true;

        public OkCancelControlViewModel(ICommand okCommand)
        {
            OkCommand = okCommand;
        }

        public ICommand OkCommand { get; }

        public bool OkEnabled
        {
            get { return _okEnabled; }
            set { SetProperty(ref _okEnabled, value); }
        }
    }
}
