/*
 * Base class for export format view models. It stores the dialog controller, title, automation id,
 * export data view model and controller manager passed to its constructor, and it tracks whether
 * the format is included. A real change to inclusion raises SizeEstimationInvalidated. Two helpers
 * read client options through the application controller's option manager: one returns an option's
 * follow-server mode, and the other maps an enum option's required state onto an edit mode. Each
 * derived class supplies its model and a text summary of its settings.
 */
using System;
using VideoOS.RemoteClient.Application.UI.ClientApiMessaging;
using VideoOS.RemoteClient.Plugin.Export.ViewModels;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.UI.Common.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Managers.OptionManagers;
using VideoOS.Common.SharedComponent.Options;

namespace VideoOS.RemoteClient.Plugin.Export.Formats
{
    public abstract class FormatViewModelBase : ViewModelBase
    {
        private readonly IDialogController _dialogController;

        private readonly string _title;
        private readonly string _automationId;

        private bool _isIncluded;

        internal FormatViewModelBase(IDialogController dialogController, string title, ExportDataViewModel exportDataViewModel, IControllerManager controllerManager, bool isIncluded, string automationId)
        {
            _dialogController = dialogController;
            _title = title;
            _isIncluded = isIncluded;
            _automationId = automationId;
            Export = exportDataViewModel;
            ControllerManager = controllerManager;
        }
        protected IDialogController DialogController { get { return _dialogController; } }

        /// <summary>
        /// Derived classes read and write their settings on this object rather than keeping their
        /// own copies.
        /// </summary>
        internal ExportDataViewModel Export { get; }

        internal IControllerManager ControllerManager { get; }

        internal abstract FormatDataBase Model { get; }

        public string Title { get { return _title; } }

        public string AutomationId { get { return _automationId; } }

        public virtual bool IsIncluded
        {
            get { return _isIncluded; }
            set
            {
                if (SetProperty(ref _isIncluded, value))
                {
                    // This runs only when SetProperty reports a change, so assigning the current
                    // value again raises no size event.
                    OnSizeEstimationInvalidated();
                }
            }
        }

        public abstract string FormatDescriptionAsString { get; }

        /// <summary>
        /// The event starts with an empty subscriber, so raising it with no listeners attached does
        /// nothing.
        /// </summary>
        public event EventHandler SizeEstimationInvalidated = (c, d) => { };

        protected virtual void OnSizeEstimationInvalidated()
        {
            // The handler is copied to a local first so that the null check and the call act on
            // the same delegate.
            EventHandler handler = SizeEstimationInvalidated;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// The option is looked up on every call, so the result follows the option manager's
        /// current state. Derived classes compare it with Forced to decide whether a setting may be
        /// edited.
        /// </summary>
        protected OptionBase.FollowServerType GetFollowServer(OptionId optionId)
        {
            var optionManager = ControllerManager.ApplicationController.OptionManager;

            OptionBase option = optionManager.GetOption(optionId);

            return option.FollowServer;
        }
        /// <summary>
        /// Optional maps to Optional, Required to Required and NotRequired to ReadOnly; any other
        /// value returns defaultValue. The option is expected to be an EnumOption whose value casts
        /// to OptionRequired. Example: a NotRequired option yields ReadOnly.
        /// </summary>
        protected virtual EditMode ConvertOptionRequiredToEditMode(OptionId optionId, EditMode defaultValue)
        {
            EditMode editModeToReturn = defaultValue;

            var optionManager = ControllerManager.ApplicationController.OptionManager;
            var option = optionManager.GetOption(optionId) as EnumOption;

            switch ((OptionRequired)option.Value)
            {
                case OptionRequired.Optional:
                    editModeToReturn = EditMode.Optional;
                    break;

                case OptionRequired.Required:
                    editModeToReturn = EditMode.Required;
                    break;

                case OptionRequired.NotRequired:
                    editModeToReturn = EditMode.ReadOnly;
                    break;
            }

            return editModeToReturn;
        }
    }
}
