/*
 * Builds the Evidence Lock toolbar menu with two children. One opens the evidence lock dialog when
 * the timeline has a full selection and otherwise shows an instruction popup; the other opens the
 * evidence lock list. The parent listens to application mode, linked window, options loaded and
 * system information changes, and to each child's property changes. Every one of these recomputes
 * its visibility through UpdateState, and Dispose detaches the same handlers.
 */
using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Data.ToolbarItem;
using VideoOS.RemoteClient.Application.Data.WorkspaceToolbar.resources;
using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.Data.WorkspaceToolbar
{
    /// <summary>
    /// The Evidence Lock button
    /// </summary>
    public class WorkspaceToolBarItemEvidenceLock : WorkspaceToolbarItemComposite
    {
        /// <summary>
        /// Menu child that creates an evidence lock; it keeps the controller manager to read the
        /// timeline selection mode and to register its popup with the theme controller.
        /// </summary>
        class WorkspaceToolBarItemEvidenceLockCreate : WorkspaceToolbarItem
        {
            readonly ControllerManager _controllerManager;

            public WorkspaceToolBarItemEvidenceLockCreate(ControllerManager controllerManager)
            {
                _controllerManager = controllerManager;
                Title = Strings.ToolbarItemEvidenceLockCreateTitle;
                Tooltip = Strings.ToolbarItemEvidenceLockCreateTooltip;
                State = ToolbarItem.State.Enabled;
                Action = () => Execute();
            }

            void Execute()
            {
                // Any selection mode other than Full is treated as a missing interval, so the
                // instruction popup opens at the mouse pointer instead of the dialog.
                if (_controllerManager.ApplicationController.TimelineSelectionMode == TimelineSelectionMode.Full)
                {
                    ActionsManager.Invoke(typeof(ShowEvidenceLockDialogViewItemBasedAction));
                }
                else
                {
                    WorkspaceToolBarItemPopup popup = new WorkspaceToolBarItemPopup();
                    popup.SetInstructionText(Strings.ToolbarItemEvidenceLockPopupInstructionMissingInterval);
                    _controllerManager.ThemeController.AddWpfControl(popup);
                    popup.Placement = PlacementMode.Mouse;
                    popup.Open();
                }
            }
        }

        /// <summary>
        /// Menu child that needs no controller state: it only invokes the list action, so its
        /// Execute can be static.
        /// </summary>
        class WorkspaceToolBarItemEvidenceLockView : WorkspaceToolbarItem
        {
            public WorkspaceToolBarItemEvidenceLockView()
            {
                Title = Strings.ToolbarItemEvidenceLockViewTitle;
                Tooltip = Strings.ToolbarItemEvidenceLockViewTooltip;
                State = ToolbarItem.State.Enabled;
                Action = () => Execute();
            }

            static void Execute()
            {
                ActionsManager.Invoke(typeof(ShowEvidenceLockListAction));
            }
        }

        /// <summary>
        /// Kept so Dispose can detach from the same ApplicationController and OptionManager events
        /// that the constructor attached.
        /// </summary>
        readonly ControllerManager _controllerManager;

        /// <summary>
        /// Creates a new instance of a workspace toolbar item called Evidence Lock Menu
        /// </summary>
        public WorkspaceToolBarItemEvidenceLock(ControllerManager controllerManager)
            : base(new WorkspaceToolbarItem[]
                       {
                           new WorkspaceToolBarItemEvidenceLockCreate(controllerManager), 
                           new WorkspaceToolBarItemEvidenceLockView()
                       })
        {
            _controllerManager = controllerManager;
            _controllerManager.ApplicationController.ApplicationModeChangedEvent += ApplicationController_ApplicationModeChangedEvent;
            _controllerManager.ApplicationController.IsLinkedWindowChangedEvent += ApplicationController_IsLinkedWindowChangedEvent;
            _controllerManager.ApplicationController.OptionManager.OptionsLoaded += OptionManager_OptionsLoaded;
            _controllerManager.ApplicationController.SystemInformationChangedEvent += ApplicationController_SystemInformationChangedEvent;
            Title = Strings.ToolbarItemEvidenceLockTitle;
            Tooltip = Strings.ToolbarItemEvidenceLockTooltip;
            foreach (WorkspaceToolbarItem child in Children)
            {
                // A change on either child also recomputes the parent's state.
                child.PropertyChanged += child_PropertyChanged;
            }
            // Sets the initial state so the button is correct before any subscribed event fires.
            UpdateState();
        }

        protected override void Dispose(bool isDisposing)
        {
            foreach (WorkspaceToolbarItem child in Children)
            {
                child.PropertyChanged -= child_PropertyChanged;
            }
            _controllerManager.ApplicationController.ApplicationModeChangedEvent -= ApplicationController_ApplicationModeChangedEvent;
            _controllerManager.ApplicationController.IsLinkedWindowChangedEvent -= ApplicationController_IsLinkedWindowChangedEvent;
            if (_controllerManager.ApplicationController.OptionManager != null)
            {
                _controllerManager.ApplicationController.OptionManager.OptionsLoaded -= OptionManager_OptionsLoaded;
            }
            _controllerManager.ApplicationController.SystemInformationChangedEvent -= ApplicationController_SystemInformationChangedEvent;
            base.Dispose(isDisposing);
        }

        void ApplicationController_SystemInformationChangedEvent(object sender, EventArgs e)
        {
            UpdateState();
        }

        void child_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            UpdateState();
        }

        void ApplicationController_ApplicationModeChangedEvent(object sender, ApplicationController.ApplicationModeChangedEventArgs e)
        {
            UpdateState();
        }

        void OptionManager_OptionsLoaded(object sender, EventArgs e)
        {
            UpdateState();
        }

        void ApplicationController_IsLinkedWindowChangedEvent(object sender, EventArgs e)
        {
            UpdateState();
        }

        void UpdateState()
        {
            // Only Hidden or Enabled is ever assigned here, so the menu is never shown disabled.
            State state = State.Hidden;
            EnumOption option = _controllerManager.ApplicationController.OptionManager.GetOption(VideoOS.Common.SharedComponent.Options.OptionId.EvidenceLock) as EnumOption;
            bool isBrowseMode = _controllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.BrowseMode;
            bool isNotLinked = !_controllerManager.ApplicationController.IsLinkedWindow;
            bool configureEvidenceLock = option != null && option.Value == VideoOS.Common.SharedComponent.Options.OptionAvailable.Enabled;
            // When SystemInformation is present, the client option alone is not enough: at least
            // one connected server must report EvidenceLock in its options. Example: the option is
            // Enabled and servers A and B are connected; A has no options (null) and B has
            // EvidenceLock true, so the loop skips A, sets true at B and breaks. With no connected
            // servers the result is false, and with SystemInformation null the option decides by
            // itself.
            if (configureEvidenceLock && _controllerManager.ApplicationController.SystemInformation != null)
            {
                configureEvidenceLock = false;
                foreach (Guid serverId in _controllerManager.ServerCommandController.ConnectedServerIds)
                {
                    ServerOptions serverOptions = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetServerOptions(serverId);
                    if (serverOptions != null && serverOptions.EvidenceLock)
                    {
                        configureEvidenceLock = true;
                        break;
                    }
                }
            }
            // All three conditions are needed; in a linked window, for example, the menu stays
            // hidden even if every server supports evidence lock.
            if (isBrowseMode && isNotLinked)
            {
                if (configureEvidenceLock)
                {
                    state = State.Enabled;
                }
            }
            // The state is assigned once at the end, so a single update is made per recomputation.
            State = state;
        }
    }
}
