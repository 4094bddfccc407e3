using System;
using System.Diagnostics.CodeAnalysis;

using VideoOS.Common.SharedComponent.Options;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.UI.Export.resources;
using VideoOS.UI.Common.Controllers;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.UI.Export.Formats
{
    /// <summary>
    /// Base class for view models for export formats.
    /// </summary>
    public abstract class FormatViewModelBase : ViewModelBase
    {
        private readonly IDialogController _dialogController;
        private readonly string _title;
        private bool _isExpanded;
        private bool _isIncluded;
        private readonly string _automationId;

        /// <summary>
        /// Initializes a new instance of the <see cref="FormatViewModelBase"/> class.
        /// </summary>
        /// <param name="dialogController">A dialog controller.</param>
        /// <param name="title">A title.</param>
        /// <param name="exportViewModel">An export view model.</param>
        /// <param name="controllerManager">A controller manager.</param>
        /// <param name="isIncluded">A flag indicating that it is included.</param>
        /// <param name="automationId">A string representing the unique identifier of this export format.</param>
        internal FormatViewModelBase(IDialogController dialogController, string title, ExportViewModel exportViewModel, IControllerManager controllerManager, bool isIncluded, string automationId)
        {
            _dialogController = dialogController;
            _title = title;
            _isIncluded = isIncluded;
            _automationId = automationId;
            Export = exportViewModel;
            ControllerManager = controllerManager;
        }

        /// <summary>
        /// Gets the underlying format model.
        /// </summary>
        internal abstract FormatDataBase Model { get; }

        /// <summary>
        /// An event for indicating that the size estimation( expected video amount to be exported) has been changed.
        /// Thia is typically raised when the format is includes/unincluded by the user in the export.
        /// </summary>
        public event EventHandler SizeEstimationInvalidated = (a,b)=>{};

        /// <summary>
        /// Gets the dialog controller.
        /// </summary>
        protected IDialogController DialogController => _dialogController;

        /// <summary>
        /// Gets the export view model.
        /// </summary>
        internal ExportViewModel Export { get; }

        /// <summary>
        /// Gets the controller manager.
        /// </summary>
        internal IControllerManager ControllerManager { get; }

        /// <summary>
        /// Gets the title for the format.
        /// </summary>
        public string Title => _title;

        /// <summary>
        /// Gets a string representing the unique identifier for the export format.
        /// </summary>
        public string AutomationId => _automationId;

        /// <summary>
        /// Gets or sets a flag indicating that the format is expanded in the UI.
        /// </summary>
        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                // Expanding sets IsIncluded, and including sets IsExpanded; the loop stops because
                // SetProperty reports no change on the second pass.
                if (SetProperty(ref _isExpanded, value) && IsExpanded)
                {
                    // Expanding forces it to be included
                    IsIncluded = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets a flag indicating that the format is included in the export.
        /// </summary>
        public virtual bool IsIncluded
        {
            get => _isIncluded;
            set
            {
                // Size estimation is invalidated only on a real change of inclusion, whether it is
                // turned on or off.
                if (SetProperty(ref _isIncluded, value))
                {
                    if (IsIncluded)
                    {
                        // Adding/unset will force expand if added
                        IsExpanded = true;
                    }

                    // Including a format also expands it before listeners are told to recompute
                    // the estimated export size.
                    OnSizeEstimationInvalidated();
                } 
            }
        }

        /// <summary>
        /// Raise the SizeEstimationInvalidated event.
        /// </summary>
        protected virtual void OnSizeEstimationInvalidated()
        {
            SizeEstimationInvalidated?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Get the follow server value of the option.
        /// </summary>
        /// <param name="optionId">The option to check for.</param>
        protected OptionBase.FollowServerType GetFollowServer(OptionId optionId)
        {
            var optionManager = ControllerManager.ApplicationController.OptionManager;
            var option = optionManager.GetOption(optionId);
            // GetOption is assumed to return an option for every id passed in; a null result
            // throws here.
            return option.FollowServer;
        }

        /// <summary>
        /// Convert the option required into edit mode. If the option is overridden by the administrator
        /// on the server then this should be used to convert the option into something that make semantic
        /// sense in this context.
        /// </summary>
        /// <param name="optionId">The option to check for.</param>
        /// <param name="defaultValue">The default edit mode if the server did not overrided the value.</param>
        protected virtual EditMode ConvertOptionRequiredToEditMode(OptionId optionId, EditMode defaultValue)
        {
            var editMode = defaultValue;
            var optionManager = ControllerManager.ApplicationController.OptionManager;
            // The option must be an EnumOption; any other type becomes null and the cast below
            // throws.
            var option = optionManager.GetOption(optionId) as EnumOption;
            // A value outside the three handled cases leaves the caller's default edit mode
            // unchanged.
            switch ((OptionRequired)option.Value)
            {
                case OptionRequired.Optional:
                    editMode = EditMode.Optional;
                    break;
                case OptionRequired.Required:
                    editMode = EditMode.Required;
                    break;
                case OptionRequired.NotRequired:
                    editMode = EditMode.ReadOnly;
                    break;
            }
            return editMode;
        }
    }
}
