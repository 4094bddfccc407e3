/*
 * Declares design-time data for one smart search operation: its status, the current search time as
 * a DateTimeOffset, and a command that closes the operation.
 */
using System;
using System.Windows.Input;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Application.UI.Panels.ViewModels.DesignTime
{
    [DesignTimeDataType("VideoOS.RemoteClient.Application.UI.Panels.ViewModels.SmartSearchOperationViewModel")]
    public class SmartSearchOperationViewModel : ViewModelBase
    {
        public SmartSearchOperationStatus Status { get; set; }
        public DateTimeOffset CurrentSearchTime { get; set; }
        public ICommand CloseOperationCommand { get; set; }
    }
}
