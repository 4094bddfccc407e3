/*
 * Binds the export dialog's player-format settings to the shared export data, reading and writing
 * Export.SmartClientPlayerFormatData directly. The only value it keeps itself is whether the
 * encryption strength may be changed. Each Changing...IsAllowed property asks GetFollowServer for
 * its policy option and disables the control when the result is Forced. Setters that affect output
 * size call OnSizeEstimationInvalidated only when SetProperty reports a real change. The comments
 * command builds view models for the project comments and for each included device, shows them in
 * a dialog, and writes them back only when the dialog is accepted.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Properties;
using VideoOS.RemoteClient.Application.UI.Export.Formats.resources;
using VideoOS.UI.Common.Controllers;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.UI.Export.Formats
{
    /// <summary>Data and command bindings for "Smart Client Player" format, in the export model.</summary>
    internal class SmartClientPlayerFormatViewModel : FormatViewModelBase
    {
        /// <summary>
        /// Exposed as CommentsCommand; it runs ShowComments, which opens the comments dialog.
        /// </summary>
        private readonly DelegateCommand _commentsCommand;
        /// <summary>
        /// Built once in the constructor in the order DES56, AES128, AES192, AES256.
        /// SelectedEncryptionStrength finds its entry here by comparing each item's strength with
        /// the stored value.
        /// </summary>
        private readonly List<EncryptionStrengthItem> _encryptionStrengths;
        /// <summary>
        /// Cached so the binding gets change notification. Its value depends on both the policy and
        /// EncryptData, so it is recomputed whenever EncryptData changes.
        /// </summary>
        private bool _changingEncryptionStrengthIsAllowed;

        ///<summary>Initializes a new instance of the <see cref="SmartClientPlayerFormatViewModel"/> class. The Smart Client Player format view model.</summary>
        ///<param name="dialogController">The <see cref="IDialogController"/>.</param>
        ///<param name="exportViewModel">The <see cref="ExportViewModel"/>.</param>
        ///<param name="controllerManager">The <see cref="IControllerManager"/>.</param>
        public SmartClientPlayerFormatViewModel(IDialogController dialogController, ExportViewModel exportViewModel, IControllerManager controllerManager)
            : base(
                dialogController,
                string.Format(CultureInfo.CurrentCulture, Strings.DatabaseTitle, OemResourceController.Instance.MeltaLioString),
                exportViewModel,
                controllerManager,
                exportViewModel.SmartClientPlayerFormatData.IncludeFormat,
                "Player format")
        {
            // The command parameter is ignored, so every execution shows the comments dialog.
            _commentsCommand = new DelegateCommand(_ => ShowComments());

            _encryptionStrengths = new List<EncryptionStrengthItem>
            {
                new EncryptionStrengthItem {DisplayName = Strings.EncryptionStrengthDES56, Strength = EncryptionStrength.DES56},
                new EncryptionStrengthItem {DisplayName = Strings.EncryptionStrengthAES128, Strength = EncryptionStrength.AES128},
                new EncryptionStrengthItem {DisplayName = Strings.EncryptionStrengthAES192, Strength = EncryptionStrength.AES192},
                new EncryptionStrengthItem {DisplayName = Strings.EncryptionStrengthAES256, Strength = EncryptionStrength.AES256},
            };

            // Sets the initial enabled state of the strength selector from the current EncryptData
            // value and policy. After this, only the EncryptData setter updates it.
            UpdateChangingEncryptionStrengthIsAllowed();
        }

        #region FormatViewModelBase implementations
        
        /// <summary>Gets the model.</summary>
        /// <value>The model.</value>
        internal override FormatDataBase Model
        {
            get { return Export.SmartClientPlayerFormatData; }
        }
        #endregion
        #region Binding members

        /// <summary>The comments command.</summary>
        public ICommand CommentsCommand
        {
            get { return _commentsCommand; }
        }

        /// <summary>Gets or sets a value indicating whether is included.</summary>
        /// <value>The is included.</value>
        public override bool IsIncluded
        {
            get { return base.IsIncluded; }
            // The value is written to the format data first and then passed to the base setter, so
            // the export data and the base state always agree.
            set { base.IsIncluded = Export.SmartClientPlayerFormatData.IncludeFormat = value; }
        }

        /// <summary>Gets whether the download player option is changeable</summary>
        public bool ChangingIncludePlayerIsAllowed
        {
            get
            {
                // A policy value of Forced locks the checkbox; any other follow type leaves it
                // editable.
                OptionBase.FollowServerType followServer = GetFollowServer(OptionId.DefaultDownloadPlayer);
                return (followServer != OptionBase.FollowServerType.Forced);
            }
        }

        /// <summary>Gets or sets a value indicating whether player is included in export.</summary>
        /// <value>True if player is included.</value>
        public bool IncludePlayer
        {
            get { return Export.SmartClientPlayerFormatData.IncludePlayer; }
            set
            {
                // SetProperty returns true only when the value really changed, so the size
                // estimate is refreshed only in that case.
                if (SetProperty(() => IncludePlayer, val => Export.SmartClientPlayerFormatData.IncludePlayer = val, value))
                {
                    OnSizeEstimationInvalidated();
                }
            }
        }

        /// <summary>Gets whether this option is changeable, i.e. not forced through a policy</summary>
        public bool ChangingLockForReExportIsAllowed
        {
            get
            {
                OptionBase.FollowServerType followServer = GetFollowServer(OptionId.DefaultLockForReExport);
                return (followServer != OptionBase.FollowServerType.Forced);
            }
        }

        /// <summary>Gets or sets a value indicating whether lock for reexport.</summary>
        /// <value>The lock for reexport.</value>
        public bool LockForReExport
        {
            get { return Export.SmartClientPlayerFormatData.LockForReExport; }
            set
            {
                // The stored value is forced to false while the application is offline, whatever
                // the user picks; for example, setting true while offline stores false.
                // ReExportVisibility hides the option in that same state.
                SetProperty(() => LockForReExport, val => Export.SmartClientPlayerFormatData.LockForReExport = val, value && !ControllerManager.ApplicationController.IsOffline);
            }
        }

        /// <summary>Gets whether this option is changeable, i.e. not forced through a policy</summary>
        public bool ChangingEncryptDataIsAllowed
        {
            get
            {
                OptionBase.FollowServerType followServer = GetFollowServer(OptionId.DefaultEncryptDatabase);
                return (followServer != OptionBase.FollowServerType.Forced);
            }
        }

        /// <summary>Gets whether the encryption strength is changeable, i.e. encryption is on and the option is not forced through a policy</summary>
        public bool ChangingEncryptionStrengthIsAllowed
        {
            get { return _changingEncryptionStrengthIsAllowed; }
            // SetProperty with a field reference raises change notification only when the value
            // differs.
            set { SetProperty(ref _changingEncryptionStrengthIsAllowed, value); }
        }

        /// <summary>Gets whether this option is changeable, i.e. not forced through a policy</summary>
        public bool ChangingSignDataIsAllowed
        {
            get
            {
                OptionBase.FollowServerType followServer = GetFollowServer(OptionId.DefaultDigitalSign);
                return (followServer != OptionBase.FollowServerType.Forced);
            }
        }

        /// <summary>Gets or sets a value indicating whether encrypt data.</summary>
        /// <value>The encrypt data.</value>
        public bool EncryptData
        {
            get { return Export.SmartClientPlayerFormatData.EncryptData; }
            set
            {
                // A change to encryption alters the estimated size and also decides whether the
                // strength selector is usable, so both are refreshed.
                if (SetProperty(() => EncryptData, val => Export.SmartClientPlayerFormatData.EncryptData = val, value))
                {
                    OnSizeEstimationInvalidated();

                    UpdateChangingEncryptionStrengthIsAllowed();
                }
            }
        }

        private void UpdateChangingEncryptionStrengthIsAllowed()
        {
            OptionBase.FollowServerType followServer = GetFollowServer(OptionId.DefaultEncryptionStrength);
            // Enabled only when the strength option is not Forced and encryption is on. For
            // example, a non-forced policy with EncryptData false still gives false.
            ChangingEncryptionStrengthIsAllowed = followServer != OptionBase.FollowServerType.Forced && EncryptData;
        }

        /// <summary>Gets or sets a value indicating whether sign data.</summary>
        /// <value>The sign data.</value>
        public bool SignData
        {
            get { return Export.SmartClientPlayerFormatData.SignData; }
            set
            {
                // Only a real change refreshes the size estimate.
                if (SetProperty(() => SignData, val => Export.SmartClientPlayerFormatData.SignData = val, value))
                {
                    OnSizeEstimationInvalidated();
                }
            }
        }

        /// <summary>Gets whether lock for reexport should be visible</summary>
        /// <returns>Collapsed when the application is offline, otherwise visible</returns>
        public Visibility ReExportVisibility
        {
            get
            {
                // Offline mode hides the lock option; the LockForReExport setter stores false in
                // that state too.
                if (ControllerManager.ApplicationController.IsOffline)
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }

        /// <summary>
        /// Gets whether the comments UI should be visible, if neither project nor device
        /// comments are enabled the entire comment UI will be collapsed.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMemberAsStatic", Justification = "Binding cannot be read from statics members")]
        public Visibility CommentsVisibility
        {
            get
            {
                // Each comment kind starts visible and is hidden only when its policy value is
                // NotRequired. The whole comments area collapses only when both kinds are
                // NotRequired.
                bool projectCommentVisible = true;
                bool deviceCommentVisible = true;
                // These options are read through the static Application.ControllerManager rather
                // than the injected ControllerManager.
                var optionProjectComment = Application.ControllerManager.ApplicationController.OptionManager.GetOption(OptionId.ProjectComment) as EnumOption;
                if ((VideoOS.Common.SharedComponent.Options.OptionRequired)optionProjectComment.Value == VideoOS.Common.SharedComponent.Options.OptionRequired.NotRequired)
                {
                    projectCommentVisible = false;
                }
                var optionDeviceComments = Application.ControllerManager.ApplicationController.OptionManager.GetOption(OptionId.DeviceComments) as EnumOption;
                if ((VideoOS.Common.SharedComponent.Options.OptionRequired)optionDeviceComments.Value == VideoOS.Common.SharedComponent.Options.OptionRequired.NotRequired)
                {
                    deviceCommentVisible = false;
                }

                if (!projectCommentVisible && !deviceCommentVisible)
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }

        /// <summary>
        /// Gets whether the project comment should be editable, this is controlled by policy, by default the user
        /// is free to choose if the comment should be edited or not.
        /// </summary>
        public EditMode ProjectCommentEditMode
        {
            // EditMode.Optional is passed to ConvertOptionRequiredToEditMode as the default mode.
            get { return ConvertOptionRequiredToEditMode(OptionId.ProjectComment, EditMode.Optional); }
        }

        /// <summary>
        /// Gets whether the device comments should be editable, this is controlled by policy, by default the user
        /// is free to choose if the comments should be edited or not.
        /// </summary>
        public EditMode DeviceCommentsEditMode
        {
            get { return ConvertOptionRequiredToEditMode(OptionId.DeviceComments, EditMode.Optional); }
        }

        /// <summary>Gets the all encryption strength items.</summary>
        /// <value>All encryption strengths.</value>
        public List<EncryptionStrengthItem> AllEncryptionStrengths
        {
            get { return _encryptionStrengths; }
        }

        ///<summary>Gets or sets the selected item.</summary>
        ///<value>The selected item.</value>
        public EncryptionStrengthItem SelectedEncryptionStrength
        {
            get
            {
                // Linear search for the item whose Strength matches the stored value. It returns
                // null when the stored strength is not in the list, which leaves the selector
                // empty.
                foreach (EncryptionStrengthItem strength in _encryptionStrengths)
                {
                    if (strength.Strength == Export.SmartClientPlayerFormatData.EncryptionStrength)
                    {
                        return strength;
                    }
                }
                return null;
            }
            set
            {
                // Only the Strength of the chosen item is stored in the format data, never the
                // item itself. A real change refreshes the size estimate.
                if (SetProperty(() => Export.SmartClientPlayerFormatData.EncryptionStrength,
                                val => Export.SmartClientPlayerFormatData.EncryptionStrength = val,
                                value.Strength))
                {
                    OnSizeEstimationInvalidated();
                }
            }
        }

        #endregion
        #region Methods used by the ExportHandlerOrchestrator

        /// <summary>
        /// Builds the comment view models used to present the comments to the user and allow for comments to be edited.
        /// </summary>
        ///<returns>The comment view models used by differences UI parts.</returns>
        internal ICollection<CommentViewModel> BuildCommentViewModelsForEditing()
        {
            // Project comments come first, followed by one entry per included device in the order
            // of IncludedViewItemsSettings.
            var toReturn = new Collection<CommentViewModel>();

            AddProjectComment(toReturn);
            AddComments(toReturn);

            return toReturn;
        }

        private void AddProjectComment(Collection<CommentViewModel> result)
        {
            // Each stored project comment is cloned and given the current policy edit mode. The
            // dialog edits the clones, and the stored comments change only through UpdateComments
            // after the dialog is accepted.
            IEnumerable<CommentData> projectComments =
                Export.SmartClientPlayerFormatData.Comments.Where(item => item.IsProjectComment);
            CommentData comment = null;
            foreach (CommentData projectComment in projectComments)
            {
                comment = projectComment.Clone() as CommentData;
                comment.CommentEditMode = ProjectCommentEditMode;
                var commentViewModel = new CommentViewModel(comment);
                result.Add(commentViewModel);
            }
        }

        private void AddComments(Collection<CommentViewModel> result)
        {
            CommentData comment = null;
            CommentViewModel commentViewModel = null;

            IEnumerable<CommentData> comments =
                Export.SmartClientPlayerFormatData.Comments.Where(item => !item.IsProjectComment);
            // The identity Select yields the same items in the same order.
            IEnumerable<ExportSettingsViewModel> exportedDevices = Export.IncludedViewItemsSettings.Select(exportSetting => exportSetting);
            foreach (ExportSettingsViewModel viewItem in exportedDevices)
            {
                // View items without a device setting get no comment entry.
                if (viewItem.Model.ExportDeviceSetting != null)
                {
                    // Create if comment is missing in system and assign it the device name.
                    comment = null;
                    // The comment is reset before each device so that an earlier device's match is
                    // not reused. The first stored comment whose Id equals the view item's Id is
                    // then cloned.
                    foreach (CommentData commentData in comments)
                    {
                        if (commentData.Id == viewItem.Id)
                        {
                            comment = commentData.Clone() as CommentData;
                            break;
                        }
                    }

                    if (comment == null)
                    {
                        // A device with no stored comment gets a new comment keyed by its Id and
                        // named after the device. These new comments take DeviceCommentsEditMode
                        // here, while cloned existing device comments keep their stored edit mode.
                        comment = new CommentData(viewItem.Id) { DisplayName = viewItem.Model.ExportDeviceSetting.DeviceName, CommentEditMode = DeviceCommentsEditMode };
                    }

                    commentViewModel = new CommentViewModel(comment);
                    result.Add(commentViewModel);
                }
            }
        }

        /// <summary>Updates the comments.</summary>
        /// <param name="modifiedCommentViewModels">The modified comment view models.</param>
        internal void UpdateComments(IList<CommentViewModel> modifiedCommentViewModels)
        {
            foreach (CommentViewModel commentViewModel in modifiedCommentViewModels)
            {
                // Every model from the dialog is passed to UpdateOrAddComment, including comments
                // newly created for devices in AddComments.
                Export.SmartClientPlayerFormatData.UpdateOrAddComment(commentViewModel.Model);
            }
        }

        private void ShowComments()
        {
            var commentsWindowViewModel = new CommentsWindowViewModel(BuildCommentViewModelsForEditing(), Export.SmartClientPlayerFormatData.AlwaysIncludeThisProjectComment);
            // The dialog is parented to the currently active window. A result of false or null
            // discards all edits.
            bool? dialogResult = DialogController.ShowDialog(commentsWindowViewModel, DialogController.GetWindowContextFromActiveWindow());
            if (dialogResult == true)
            {
                UpdateComments(commentsWindowViewModel.Comments);
                // The flag is copied back only when the dialog is accepted, after the comments
                // have been written.
                Export.SmartClientPlayerFormatData.AlwaysIncludeThisProjectComment = commentsWindowViewModel.AlwaysIncludeThisProjectComment;
            }
        }
        #endregion
    }

    ///<summary>Data model bindings for AES encryption strength.</summary>
    internal class EncryptionStrengthItem
    {
        public string DisplayName { get; set; }
        public EncryptionStrength Strength { get; set; }

        ///<returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // The selector displays the localized display name.
            return DisplayName;
        }
    }
}
