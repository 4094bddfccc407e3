/*
 * Builds the content of a notification raised when an access control rule requests access, and
 * lets the user act on it. The constructor reads the rule's first action; only when that action is
 * an access request does it gather state views for the triggering element and its door ancestor,
 * build commands from the action's command list, play configured sounds, choose cameras and create
 * the content view model. The content is then filled with the first related credential holder in
 * the background. Command results flow back through CommandExecutedHandler into the content's
 * error message, and Close shuts the content before raising Closed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.Data.Rule;
using VideoOS.Platform.AccessControl.Internal.Util;
using static VideoOS.Platform.AccessControl.Message;
using VideoOS.Platform.Data;
using VideoOS.RemoteClient.AccessControl.SoundAlertManager;
using VideoOS.UI.Common.Controllers;
using VideoOS.UI.Common.IoC.DoNotUse;
using VideoOS.UI.Common.Managers;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
namespace VideoOS.RemoteClient.AccessControl.ViewModel
{
    public class AccessRequestNotificationViewModel : INotification
    {
        private readonly AccessRequestContentViewModel _content;

        /// <summary>
        /// Starts with an empty handler so Close can raise the event without a null check, even
        /// when nobody has subscribed.
        /// </summary>
        public event EventHandler Closed = (sender, e) => { };

        /// <summary>
        /// User friendly timestamp that will be directly visible to user without additional expand
        /// </summary>
        public DateTime TimeStamp { get; set; }
        /// <summary>
        /// Title of notification
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// Command for showing Options dialog
        /// </summary>
        public ICommand OptionsCommand { get; set; }
        /// <summary>
        /// Content of notification that will show up after expanded
        /// </summary>
        public object Content { get { return _content; } }

        /// <summary>
        /// Create a notification that is associated with a specified AccessControl and an associated event trigger.
        /// </summary>
        /// <param name="acManager">The AccessControlManager instance</param>
        /// <param name="accessControlRule">The AccessControl rule triggiering the access request</param>
        /// <param name="accessRequestedInfo">The AccessRequestedInfo</param>
        /// <param name="event">The associated event</param>
        internal AccessRequestNotificationViewModel(
            AccessControlManagerCore acManager,
            AccessControlRule accessControlRule,
            AccessRequestedInfo accessRequestedInfo,
            BaseEvent @event)
        {
            var manager = acManager.GetAccessControlSystemManager(accessRequestedInfo.AccessControlSystemId);
            // Only the first rule action is examined; if it is not an access request action, the
            // body is skipped and Title, OptionsCommand and Content stay null.
            var accessRequestRuleAction = accessControlRule.RuleActions.Take(1).OfType<AccessRequestRuleAction>().FirstOrDefault();
            if (accessRequestRuleAction != null)
            {
                // The element comes from the id of the event's source, looked up in the manager of
                // the system named in the request.
                var accessControlElement = manager.GetAccessControlElement(@event.EventHeader.Source.FQID.ObjectId);
                var stateViewModels = new List<OperationableStateViewModel>();
                var commands = new List<ILabeledCommand>();

                var unit = accessControlElement as AccessControlUnit;
                var doorAncestorUnit = DoorHelper.GetDoorAncestorUnit(unit);
                // When the element sits under a door unit, the door's state and commands are added
                // before the element's own; the inequality check keeps the element from being
                // added twice when it is its own door ancestor.
                if (doorAncestorUnit != null && doorAncestorUnit != unit)
                {
                    var doorStateViewModel = CreateStateViewModel(doorAncestorUnit);
                    if (doorStateViewModel != null)
                    {
                        stateViewModels.Add(doorStateViewModel);
                    }

                    var doorCommands = CreateRuleCommands(@event, manager, accessRequestRuleAction, doorAncestorUnit);
                    commands.AddRange(doorCommands);
                }

                var stateViewModel = CreateStateViewModel(accessControlElement);
                if (stateViewModel != null)
                {
                    stateViewModels.Add(stateViewModel);
                }

                var ruleCommands = CreateRuleCommands(@event, manager, accessRequestRuleAction, accessControlElement);
                commands.AddRange(ruleCommands);

                // Door and element lists may hold the same command, so Distinct drops duplicates
                // by their equality. The descending sort with CommandOrderComparer moves
                // grant-access command types ahead of the rest; commands that are not
                // CommandViewModel sort with a null type, below grant-access ones.
                commands = commands
                    .Distinct() //We only want unique commands
                    .OrderByDescending(cmd => (cmd as CommandViewModel)?.AccessControlCommandType, new CommandOrderComparer()) //grant access first
                    .ToList();

                // For each sound id, the sound alert manager and this system's player are resolved
                // again; if either is missing, that sound is skipped without error.
                accessRequestRuleAction.SoundAlertIds.ForEach(soundId =>
                {
                    if (NotRecommendedIoCUtils.TryResolveDependency(out SoundAlertManager.ISoundAlertManager soundAlertManager))
                    {
                        if (soundAlertManager.TryGetPlayer(accessRequestedInfo.AccessControlSystemId, out ISoundAlertPlayer player))
                        {
                            player.Play(soundId);
                        }
                    }
                });


                // In case no cameras are referenced in the rule action, use ones related to the triggering event
                var cameraIds = (accessRequestRuleAction.CameraIds != null && accessRequestRuleAction.CameraIds.Any())
                    ? accessRequestRuleAction.CameraIds
                    : GetRelatedCameras(@event);

                // Ids are de-duplicated and resolved through the configuration, and ids with no
                // configured item are dropped before a CameraViewModel is made for each.
                var cameras = cameraIds
                    .Distinct()
                    .Select(itemId => VideoOS.Platform.Configuration.Instance.GetItem(itemId))
                    .Where(cameraItem => cameraItem != null)
                    .Select(cameraItem => new CameraViewModel(cameraItem, accessRequestRuleAction))
                    .ToList();


                TimeStamp = @event.EventHeader.Timestamp;

                Title = string.Format(CultureInfo.CurrentCulture, Resources.Strings.ACCESS_REQUEST_TITLE_FORMAT, @event.EventHeader.Source.Name);

                var optionManager = NotRecommendedIoCUtils.ResolveDependency<IOptionManager>(true);
                // The command opens the options dialog at the Matrix group, where the access
                // control option group is registered.
                OptionsCommand = new DelegateCommand(_ =>
                {
                    optionManager.ShowOptionsDialog(VideoOS.Common.SharedComponent.Options.OptionGroup.Matrix);
                });

                var accessControlEvent = @event as VideoOS.Platform.Data.AccessControlEvent;
                _content = new AccessRequestContentViewModel(this, accessControlEvent, stateViewModels, cameras, commands);
                _content.TitleAutomationId = Title;

                // Only the first related credential holder is fetched. The call is not awaited, so
                // the constructor returns at once and the content's holder is set later.
                if (accessControlEvent != null && accessControlEvent.RelatedAccessControlCredentialHolderIds.Any())
                {
                    UpdateCredentialHolderAsync(acManager, accessRequestedInfo.AccessControlSystemId, accessControlEvent.RelatedAccessControlCredentialHolderIds[0]);
                }
            }
        }

        /// <summary>
        /// Create state view model from access control element
        /// </summary>
        /// <param name="element">The access control element.</param>
        /// <returns>The view model for the state, or null</returns>
        private OperationableStateViewModel CreateStateViewModel(AccessControlElement element)
        {
            // Returns a view model only for operationable instances whose type declares at least
            // one state type. Any other element, including one whose type lists no states, gets
            // null, and the caller leaves it out.
            var instance = element as AccessControlOperationableInstance;
            var unitType = instance?.AccessControlType as AccessControlOperationableType;
            if (unitType?.AccessControlStateTypes?.Any() == true)
            {
                return new OperationableStateViewModel(instance);
            }
            return null;
        }

        /// <summary>
        /// Create command view model from accesss control instance and categories
        /// </summary>
        /// <param name="event">The event associated with the notification.</param>
        /// <param name="manager">The AccessControlSystemManager for the event.</param>
        /// <param name="ruleAction">The rule action object.</param>
        /// <param name="element">The access control element.</param>
        /// <returns>An enumerable for the the view models for the operations.</returns>
        private IEnumerable<ILabeledCommand> CreateRuleCommands(BaseEvent @event, AccessControlSystemManager manager, AccessRequestRuleAction ruleAction, AccessControlElement element)
        {
            // Each entry of the action's command list is one of four kinds: all commands of the
            // element, the element's commands in one category, a single command type (optionally
            // on another instance), or a system command tied to a configured item. An entry that
            // does not fit the element's kind adds nothing.
            var commands = new List<ILabeledCommand>();
            foreach (var cmd in ruleAction.Commands)
            {
                if (cmd is AccessRequestRuleAction.AccessControlAllCommands)
                {
                    var instance = element as AccessControlInstance;
                    if (instance != null)
                    {
                        AddUnitCommands(commands, instance);
                    }
                }
                else if (cmd is AccessRequestRuleAction.AccessControlCommandCategory cat)
                {
                    var instance = element as AccessControlOperationableInstance;
                    if (instance != null && instance.AccessControlType is AccessControlOperationableType)
                    {
                        var category = CategoryHandler.GetCategory(cat.CategoryId);
                        // Keeps only the supported command types whose categories include the
                        // requested one.
                        AddUnitCommands(
                            commands,
                            instance,
                            instance.SupportedAccessControlCommandTypes.Where(accessControlCommandType => accessControlCommandType.Categories.Contains(category)));
                    }
                }
                else if (cmd is AccessRequestRuleAction.AccessControlCommand command)
                {
                    var element_ = element;

                    // A non-empty instance id points the command at another instance of the same
                    // system, and the source name is then shown in the label. An id the manager
                    // cannot resolve to an instance adds nothing.
                    var hasUnitInstanceId = (command.OperationableInstanceId != Guid.Empty);
                    if (hasUnitInstanceId)
                    {
                        element_ = manager.GetAccessControlElement(command.OperationableInstanceId);
                    }
                    if (element_ is AccessControlInstance instance_)
                    {
                        AddUnitCommand(commands, instance_, command.CommandTypeId, hasUnitInstanceId);
                    }
                }
                else if (cmd is AccessRequestRuleAction.SystemCommand cmd_)
                {
                    // An item that cannot be found leaves the list empty, and the empty list is
                    // still passed on to build system commands.
                    var triggerEvents = new List<Item>();
                    var triggerEvent = VideoOS.Platform.Configuration.Instance.GetItem(cmd_.ItemId);
                    if (triggerEvent != null)
                    {
                        triggerEvents.Add(triggerEvent);
                    }

                    AddSystemCommands(commands, triggerEvents, @event);
                }
            }

            return commands;
        }

        /// <summary>
        /// Declared async void so the constructor can start it without awaiting; the empty catch
        /// keeps a failed lookup from escaping and leaves the holder unset.
        /// </summary>
        private async void UpdateCredentialHolderAsync(AccessControlManagerCore acManager, Guid accessControlSystemId, string credentialHolderId)
        {
            try
            {
                _content.CredentialHolder = await acManager.GetCredentialHolderAsync(accessControlSystemId, credentialHolderId);
            }
            catch { }
        }

        /// <summary>
        /// Access control events give those related surveillance items that are cameras. Analytics
        /// events give their camera references, skipping null entries and null FQIDs. Any other
        /// event, or an analytics event with no reference list, gives an empty list.
        /// </summary>
        private IEnumerable<FQID> GetRelatedCameras(BaseEvent baseEvent)
        {
            if (baseEvent is AccessControlEvent)
            {
                return (baseEvent as AccessControlEvent).RelatedSurveillanceItems
                    .Where(fqid => (fqid.Kind == Kind.Camera));
            }
            if (baseEvent is AnalyticsEvent)
            {
                var analyticsEvent = baseEvent as AnalyticsEvent;
                if (analyticsEvent.ReferenceList != null)
                {
                    return analyticsEvent.ReferenceList
                        .Where(reference => ((reference != null) && (reference.FQID != null) && (reference.FQID.Kind == Kind.Camera)))
                        .Select(reference => reference.FQID);
                }
            }
            return new List<FQID>();
        }

        private void AddSystemCommands(List<ILabeledCommand> commands, IEnumerable<Item> triggerEvents, BaseEvent baseEvent)
        {
            commands.AddRange(AccessControlManagerCore.Instance.BuildSystemCommands(triggerEvents, baseEvent));
        }

        
        private void AddUnitCommand(List<ILabeledCommand> commands, AccessControlInstance accessControlInstance, Guid accessControlCommandTypeId, bool showSourceInName)
        {
            var instance = accessControlInstance.AccessControlType;
            var unit = accessControlInstance as AccessControlOperationableInstance;
            AccessControlCommandType command = null;
            // Searches the instance's supported command types for the first one with the given id;
            // an instance that is not operationable searches an empty sequence, so nothing is
            // added.
            foreach (var cmd in unit?.SupportedAccessControlCommandTypes ?? Enumerable.Empty<AccessControlCommandType>())
            {
                if (cmd.Id.Equals(accessControlCommandTypeId))
                {
                    command = cmd;
                    break;
                }
            }

            if ((unit != null) && (command != null))
            {
                commands.Add(AccessControlManagerCore.Instance.BuildAccessControlCommand(unit, command, showSourceInName, false, CommandExecutedHandler));
            }
        }

        /// <summary>
        /// Builds commands for the given types only, and only when the instance is operationable.
        /// </summary>
        private void AddUnitCommands(List<ILabeledCommand> commands, AccessControlInstance accessControlInstance, IEnumerable<AccessControlCommandType> accessControlCommandTypes)
        {
            var unit = accessControlInstance as AccessControlOperationableInstance;
            if (unit != null)
            {
                commands.AddRange(AccessControlManagerCore.Instance.BuildAccessControlCommands(unit, accessControlCommandTypes, true, false, CommandExecutedHandler));
            }
        }

        /// <summary>
        /// Uses every command type the unit supports, and requires both an operationable instance
        /// and an operationable type.
        /// </summary>
        private void AddUnitCommands(List<ILabeledCommand> commands, AccessControlInstance accessControlInstance)
        {
            var type = accessControlInstance.AccessControlType as AccessControlOperationableType;
            var unit = accessControlInstance as AccessControlOperationableInstance;
            if (type != null && unit != null)
            {
                commands.AddRange(AccessControlManagerCore.Instance.BuildAccessControlCommands(unit, unit.SupportedAccessControlCommandTypes, true, false, CommandExecutedHandler));
            }
        }

        /// <summary>
        /// Each execution overwrites the message: success clears it and failure shows the given
        /// text, so only the latest result is visible.
        /// </summary>
        private void CommandExecutedHandler(AccessControlOperationableInstance accessControlOperationableInstance, AccessControlCommandType accessControlCommandType, bool success, string errorMessage)
        {
            _content.ErrorMessage = (success) ? string.Empty : errorMessage;
        }

        internal void Close()
        {
            // _content is null when the constructor skipped its body, hence the null-conditional;
            // the content is closed before listeners hear Closed.
            _content?.Close();            
            Closed(this, EventArgs.Empty);
        }
    }
}
