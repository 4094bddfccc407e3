using System;
using System.Linq;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.Platform.AccessControl.Internal.Data.State;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.AccessControl.ViewModel
{
    /// <summary>
    /// The current state of a unit: fetched once, then kept up to date by the state changes that the
    /// access control manager hands to it until it is closed.
    /// </summary>
    public class OperationableStateViewModel : ViewModelBase, IStateChangeReceiver
    {
        private AccessControlState _state;

        public OperationableStateViewModel(AccessControlOperationableInstance accessControlOperationableInstance)
        {
            AccessControlOperationableInstance = accessControlOperationableInstance;
            AccessControlManagerCore.Instance.SubscribeAccessControlState(accessControlOperationableInstance.Id, this);
            AccessControlManagerCore.Instance.GetAccessControlStateAsync(accessControlOperationableInstance)
                .ContinueWith(t => { if (t.Status == System.Threading.Tasks.TaskStatus.RanToCompletion && State == null) State = t.Result; });
        }

        public AccessControlOperationableInstance AccessControlOperationableInstance { get; }

        public string Name => AccessControlOperationableInstance.Name;

        public AccessControlState State
        {
            get => _state;
            private set
            {
                if (SetProperty(ref _state, value))
                {
                    OnPropertyChanged(nameof(StateNames));
                }
            }
        }

        /// <summary>
        /// The names of the state types that the unit is in.
        /// </summary>
        public string StateNames => _state?.AccessControlStateTypeIds == null ? string.Empty
            : string.Join(", ", _state.AccessControlStateTypeIds
                .Select(id => AccessControlOperationableInstance.AccessControlSystemManager.GetAccessControlElement(id)?.Name)
                .Where(name => name != null));

        void IStateChangeReceiver.StateChanged(AccessControlStateChange accessControlStateChange)
        {
            State = accessControlStateChange.AccessControlState;
        }

        public void Close()
        {
            AccessControlManagerCore.Instance.UnsubscribeAccessControlState(AccessControlOperationableInstance.Id, this);
        }
    }

    /// <summary>
    /// A row of the units tab: a unit with its state, sorted by its name.
    /// </summary>
    public class OperationableInstanceViewModel : OperationableStateViewModel
    {
        public OperationableInstanceViewModel(AccessControlOperationableInstance accessControlOperationableInstance) : base(accessControlOperationableInstance)
        {
        }

        public string OperationableInstanceName => Name;
    }
}
