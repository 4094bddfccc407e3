/*
 * Command objects for access control menus. One kind runs an access control command on a unit and
 * reports the outcome through an optional callback. The other posts a trigger message for a system
 * event. Both can always execute and ignore the command parameter. Equality compares ids only, so
 * duplicates collapse in sets and comparisons.
 */
using System;
using System.Globalization;
using System.Windows.Input;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.AccessControl.ViewModel
{
    /// <summary>
    /// Told the outcome of an access control command that a command view model executed.
    /// </summary>
    public delegate void CommandExecutedHandler(AccessControlOperationableInstance accessControlOperationableInstance, AccessControlCommandType accessControlCommandType, bool success, string errorMessage);

    /// <summary>
    /// An access control command on a unit, executed through the access control manager. Two view
    /// models of the same command on the same unit are equal.
    /// </summary>
    public class CommandViewModel : ILabeledCommand
    {
        private readonly bool _showSourceInName;
        private readonly bool _showNotificationMessageOnError;
        private readonly CommandExecutedHandler _commandExecutedHandler;

        public CommandViewModel(AccessControlOperationableInstance accessControlOperationableInstance, AccessControlCommandType accessControlCommandType,
            bool showSourceInName, bool showNotificationMessageOnError, CommandExecutedHandler commandExecutedHandler)
        {
            AccessControlOperationableInstance = accessControlOperationableInstance;
            AccessControlCommandType = accessControlCommandType;
            _showSourceInName = showSourceInName;
            _showNotificationMessageOnError = showNotificationMessageOnError;
            _commandExecutedHandler = commandExecutedHandler;
        }

        /// <summary>
        /// Handlers are dropped and never raised, which fits CanExecute always returning true.
        /// </summary>
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public AccessControlOperationableInstance AccessControlOperationableInstance { get; }

        public AccessControlCommandType AccessControlCommandType { get; }

        /// <summary>
        /// A unit named "Door 1" with command "Unlock" gives "Door 1: Unlock" when the source is
        /// shown, and just "Unlock" otherwise.
        /// </summary>
        public string Label => _showSourceInName
            ? string.Format(CultureInfo.CurrentCulture, "{0}: {1}", AccessControlOperationableInstance.Name, AccessControlCommandType.Name)
            : AccessControlCommandType.Name;

        public bool CanExecute(object parameter) => true;

        /// <summary>
        /// async void that goes through the manager singleton; the parameter is ignored.
        /// </summary>
        public async void Execute(object parameter)
        {
            var result = await AccessControlManagerCore.Instance.ExecuteCommandAsync(AccessControlOperationableInstance, AccessControlCommandType, _showNotificationMessageOnError);
            // A null result is reported as a failure with a null error message. No handler means
            // the outcome is dropped.
            _commandExecutedHandler?.Invoke(AccessControlOperationableInstance, AccessControlCommandType, result?.Executed ?? false, result?.ErrorMessage);
        }

        public override bool Equals(object obj)
        {
            // The label and notification flags and the handler are ignored, so two view models
            // that differ only in those are equal.
            return obj is CommandViewModel other && other.AccessControlOperationableInstance.Id == AccessControlOperationableInstance.Id
                && other.AccessControlCommandType.Id == AccessControlCommandType.Id;
        }

        public override int GetHashCode()
        {
            // XOR of the same two ids that Equals compares, so equal view models get equal hash
            // codes.
            return AccessControlOperationableInstance.Id.GetHashCode() ^ AccessControlCommandType.Id.GetHashCode();
        }
    }

    /// <summary>
    /// Triggers a system event (a user-defined event) with the event that led to it.
    /// </summary>
    public class SystemCommandViewModel : ILabeledCommand
    {
        private readonly Platform.FQID _triggerEvent;
        private readonly Platform.Data.BaseEvent _baseEvent;

        public SystemCommandViewModel(string name, Platform.FQID triggerEvent, Platform.Data.BaseEvent baseEvent)
        {
            Label = name;
            _triggerEvent = triggerEvent;
            _baseEvent = baseEvent;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public string Label { get; }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter)
        {
            // Addresses the trigger event by its FQID and attaches the originating event as the
            // message data. The parameter is ignored.
            Platform.EnvironmentManager.Instance.PostMessage(new Platform.Messaging.Message(Platform.Messaging.MessageId.Control.TriggerCommand) { Data = _baseEvent }, _triggerEvent);
        }

        public override bool Equals(object obj)
        {
            // Only the trigger event's ObjectId counts. The name and the attached event are
            // ignored, so the same trigger with different events compares equal.
            return obj is SystemCommandViewModel other && other._triggerEvent.ObjectId == _triggerEvent.ObjectId;
        }

        public override int GetHashCode()
        {
            return _triggerEvent.ObjectId.GetHashCode();
        }
    }
}
