/*
 * View model for the player database export format. It exposes the include, player,
 * lock-for-re-export, encryption, encryption-strength and signing settings, and it reads and
 * writes each one directly on the export's SmartClientPlayerFormatData. The include, player,
 * encryption, strength and signing setters raise the size-estimation event after a reported
 * change. Most setters also notify FormatDescriptionAsString so the summary text refreshes. Each
 * Changing...IsAllowed property locks its setting when the matching option is Forced; the strength
 * one also requires encryption to be on. The comments command builds project and per-device
 * comment view models, shows them in a dialog, and writes them back on OK.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using VideoOS.Platform;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.OsController;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Data.Export.Validation;
using VideoOS.RemoteClient.Application.Data.ItemMetadata;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.UI.Comments;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.ExternalDataInjection;
using VideoOS.RemoteClient.Plugin.Export.ViewModels;
using VideoOS.RemoteClient.Plugin.Export.Properties;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.UI.Common.Controllers;

namespace VideoOS.RemoteClient.Plugin.Export.Formats
{
    internal class SmartClientPlayerFormatViewModel : FormatViewModelBase
    {
        /// <summary>
        /// The constructor fills this list once in the fixed order DES56, AES128, AES192, AES256.
        /// It keeps only the strengths that the export validator accepts.
        /// </summary>
        private readonly List<EncryptionStrengthItem> _encryptionStrengths;
        private readonly DelegateCommand _commentsCommand;

        /// <summary>
        /// Unlike the other Changing...IsAllowed values, this one is stored. That way it can raise
        /// a change notification when EncryptData toggles.
        /// </summary>
        private bool _changingEncryptionStrengthIsAllowed;

        /// <summary>
        /// The title is built from DatabaseTitle and the OEM string. Inclusion starts from
        /// SmartClientPlayerFormatIncludedAndAvailable, and "Player format" is passed as the
        /// automation id.
        /// </summary>
        public SmartClientPlayerFormatViewModel(IDialogController dialogController, ExportDataViewModel exportDataViewModel, IControllerManager controllerManager)
            : base(dialogController, String.Format(CultureInfo.CurrentCulture, Strings.DatabaseTitle, OemResourceController.Instance.MeltaLioString), exportDataViewModel, controllerManager, exportDataViewModel.SmartClientPlayerFormatIncludedAndAvailable, "Player format")
        {
            _commentsCommand = new DelegateCommand((_ => ShowComments()));

            _encryptionStrengths = new List<EncryptionStrengthItem>();

            // Example: if the validator accepts only AES256 and AES128, the list holds AES128 then
            // AES256, whatever the array order.
            EncryptionStrength[] allValidStrengths = ValidateEncryptionStrength.ValidEncryptionStrengthsForExport();

            if (allValidStrengths.Contains(EncryptionStrength.DES56))
            {
                _encryptionStrengths.Add(new EncryptionStrengthItem { DisplayName = Properties.Strings.EncryptionStrengthDES56, Strength = EncryptionStrength.DES56 });
            }
            if (allValidStrengths.Contains(EncryptionStrength.AES128))
            {
                _encryptionStrengths.Add(new EncryptionStrengthItem { DisplayName = Properties.Strings.EncryptionStrengthAES128, Strength = EncryptionStrength.AES128 });
            }
            if (allValidStrengths.Contains(EncryptionStrength.AES192))
            {
                _encryptionStrengths.Add(new EncryptionStrengthItem { DisplayName = Properties.Strings.EncryptionStrengthAES192, Strength = EncryptionStrength.AES192 });
            }
            if (allValidStrengths.Contains(EncryptionStrength.AES256))
            {
                _encryptionStrengths.Add(new EncryptionStrengthItem { DisplayName = Properties.Strings.EncryptionStrengthAES256, Strength = EncryptionStrength.AES256 });
            }

            // This must run after the base constructor has set Export and ControllerManager,
            // because it reads EncryptData and the option manager.
            UpdateChangingEncryptionStrengthIsAllowed();
        }

        internal override FormatDataBase Model
        {
            get { return Export.SmartClientPlayerFormatData; }
        }

        public ICommand CommentsCommand { get { return _commentsCommand; } }

        public override bool IsIncluded
        {
            get { return base.IsIncluded; }
            // The value goes to the model's IncludeFormat first and then to the base property,
            // which raises the size event only on a change. The description notification is raised
            // even when the value is unchanged.
            set { base.IsIncluded = Export.SmartClientPlayerFormatData.IncludeFormat = value; OnPropertyChanged("FormatDescriptionAsString"); }
        }

        /// <summary>
        /// Each Changing...IsAllowed getter like this one returns false only when the option's
        /// follow-server mode is Forced. Any other mode allows editing.
        /// </summary>
        public bool ChangingIncludePlayerIsAllowed
        {
            get
            {
                OptionBase.FollowServerType followServer = GetFollowServer(OptionId.DefaultDownloadPlayer);

                return followServer != OptionBase.FollowServerType.Forced;
            }
        }

        public bool IncludePlayer
        {
            get
            {
                return Export.SmartClientPlayerFormatData.IncludePlayer;
            }
            set
            {
                // SetProperty compares against the model's current value through the getter
                // delegate and writes through the setter delegate. The size and description
                // notifications depend on its boolean result.
                if (SetProperty(() => IncludePlayer, val => Export.SmartClientPlayerFormatData.IncludePlayer = val, value))
                {
                    OnSizeEstimationInvalidated();
                    OnPropertyChanged("FormatDescriptionAsString");
                }
            }
        }

        public bool ChangingLockForReExportIsAllowed
        {
            get
            {
                OptionBase.FollowServerType followServer = GetFollowServer(OptionId.DefaultLockForReExport);

                return followServer != OptionBase.FollowServerType.Forced;
            }
        }
        public bool LockForReExport
        {
            get
            {
                return Export.SmartClientPlayerFormatData.LockForReExport;
            }
            set
            {
                // While the client is offline the stored value is forced to false. Example:
                // passing true while offline stores false. The description notification is raised
                // whether or not SetProperty reports a change, but the size event is never raised
                // here.
                SetProperty(() => LockForReExport, val => Export.SmartClientPlayerFormatData.LockForReExport = val, value && !ControllerManager.ApplicationController.IsOffline);
                OnPropertyChanged("FormatDescriptionAsString");
            }
        }

        public bool ChangingEncryptDataIsAllowed
        {
            get
            {
                OptionBase.FollowServerType followServer = GetFollowServer(OptionId.DefaultEncryptDatabase);

                return followServer != OptionBase.FollowServerType.Forced;
            }
        }

        public bool ChangingEncryptionStrengthIsAllowed
        {
            get
            {
                return _changingEncryptionStrengthIsAllowed;
            }
            set { SetProperty(ref _changingEncryptionStrengthIsAllowed, value); }
        }

        public bool ChangingSignDataIsAllowed
        {
            get
            {
                OptionBase.FollowServerType followServer = GetFollowServer(OptionId.DefaultDigitalSign);

                return followServer != OptionBase.FollowServerType.Forced;
            }
        }

        public bool EncryptData
        {
            get
            {
                return Export.SmartClientPlayerFormatData.EncryptData;
            }
            set
            {
                if (SetProperty(() => EncryptData, val => Export.SmartClientPlayerFormatData.EncryptData = val, value))
                {
                    OnSizeEstimationInvalidated();
                    // ChangingEncryptionStrengthIsAllowed depends on EncryptData, so it is
                    // recomputed here. Turning encryption off disables the strength choice even
                    // when the option is not forced.
                    UpdateChangingEncryptionStrengthIsAllowed();
                    OnPropertyChanged("FormatDescriptionAsString");
                }
            }
        }

        private void UpdateChangingEncryptionStrengthIsAllowed()
        {
            OptionBase.FollowServerType followServer = GetFollowServer(OptionId.DefaultEncryptionStrength);

            // Example: a non-forced option with EncryptData false gives false. A non-forced option
            // with EncryptData true gives true. A forced option always gives false.
            ChangingEncryptionStrengthIsAllowed = followServer != OptionBase.FollowServerType.Forced && EncryptData;
        }

        public bool SignData
        {
            get
            {
                return Export.SmartClientPlayerFormatData.SignData;
            }
            set
            {
                if (SetProperty(() => SignData, val => Export.SmartClientPlayerFormatData.SignData = val, value))
                {
                    OnSizeEstimationInvalidated();
                    OnPropertyChanged("FormatDescriptionAsString");
                }
            }
        }

        /// <summary>
        /// The lock-for-re-export section is hidden offline, which matches the LockForReExport
        /// setter refusing true while offline.
        /// </summary>
        public Visibility ReExportVisibility
        {
            get
            {
                if (ControllerManager.ApplicationController.IsOffline)
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }

        /// <summary>
        /// The result is Collapsed only when both the project comment and the device comments
        /// options are NotRequired. Example: project NotRequired with device Optional gives
        /// Visible.
        /// </summary>
        public Visibility CommentsVisibility
        {
            get
            {
                bool projectCommentFound = true;
                bool deviceCommentsFound = true;

                // Check the option for the Project Comment edit mode
                var projectCommentOptionEditMode = Application.Application.ControllerManager.ApplicationController.OptionManager.GetOption(OptionId.ProjectComment) as EnumOption;
                OptionRequired projectCommentEditMode = (OptionRequired)projectCommentOptionEditMode.Value;

                if (projectCommentEditMode == OptionRequired.NotRequired)
                {
                    projectCommentFound = false;
                }

                // Check the option for the Device Comments edit mode
                var deviceCommentsOptionEditMode = Application.Application.ControllerManager.ApplicationController.OptionManager.GetOption(OptionId.DeviceComments) as EnumOption;
                OptionRequired deviceCommentsEditMode = (OptionRequired)deviceCommentsOptionEditMode.Value;

                if (deviceCommentsEditMode == OptionRequired.NotRequired)
                {
                    deviceCommentsFound = false;
                }

                if (!projectCommentFound && !deviceCommentsFound)
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }

        public EditMode ProjectCommentEditMode
        {
            get
            {
                // This falls back to Optional if the option value is none of the three known
                // states.
                return ConvertOptionRequiredToEditMode(OptionId.ProjectComment, EditMode.Optional);
            }
        }

        public EditMode DeviceCommentsEditMode
        {
            get
            {
                return ConvertOptionRequiredToEditMode(OptionId.DeviceComments, EditMode.Optional);
            }
        }

        public List<EncryptionStrengthItem> AllEncryptionStrengths
        {
            get { return _encryptionStrengths; }
        }

        /// <summary>
        /// The getter returns the list item whose Strength equals the model's strength. It returns
        /// null when the model holds a strength that is missing from the list.
        /// </summary>
        public EncryptionStrengthItem SelectedEncryptionStrength
        {
            get
            {
                foreach (EncryptionStrengthItem encryptionStrengthItem in _encryptionStrengths)
                {
                    if (encryptionStrengthItem.Strength == Export.SmartClientPlayerFormatData.EncryptionStrength)
                    {
                        return encryptionStrengthItem;
                    }
                }

                return null;
            }
            set
            {
                // The setter reads value.Strength, so it expects a non-null item. It raises the
                // size event on a change but does not notify FormatDescriptionAsString.
                if (SetProperty(() => Export.SmartClientPlayerFormatData.EncryptionStrength, val => Export.SmartClientPlayerFormatData.EncryptionStrength = val, value.Strength))
                    OnSizeEstimationInvalidated();
            }
        }

        /// <summary>
        /// Parts are added in the order player, lock, encrypt, sign and joined with ", ". Example:
        /// player and encryption on gives the player text, then the encrypt text. With all four
        /// off, the result is "-".
        /// </summary>
        public override string FormatDescriptionAsString
        {
            get
            {
                List<string> formatDescriptions = new List<string>();

                if (IncludePlayer)
                {
                    string playerString = String.Format(CultureInfo.CurrentCulture, Strings.ExportFormatDescription_SmartClientPlayer_IncludePlayer, OemResourceController.Instance.ProductNameOfflineString);
                    formatDescriptions.Add(playerString);
                }

                if (LockForReExport)
                {
                    formatDescriptions.Add(Strings.ExportFormatDescription_SmartClientPlayer_LockForReExportExport);
                }
                if (EncryptData)
                {
                    formatDescriptions.Add(Strings.ExportFormatDescription_SmartClientPlayer_EncryptData);
                }
                if (SignData)
                {
                    formatDescriptions.Add(Strings.ExportFormatDescription_SmartClientPlayer_SignDataExport);
                }
                if (formatDescriptions.Count == 0)
                {
                    formatDescriptions.Add("-");
                }

                return string.Join(", ", formatDescriptions);
            }
        }

        /// <summary>
        /// Project comments are added before device comments, so they come first in the list handed
        /// to the dialog.
        /// </summary>
        public ICollection<CommentViewModel> BuildCommentViewModelsForEditing()
        {
            System.Collections.ObjectModel.Collection<CommentViewModel> result = new System.Collections.ObjectModel.Collection<CommentViewModel>();

            AddProjectComment(result);

            AddComments(result);

            return result;
        }

        private void AddProjectComment(System.Collections.ObjectModel.Collection<CommentViewModel> result)
        {
            // Every comment flagged as a project comment gets a view model. The object returned by
            // Clone has its edit mode set from the current ProjectComment option.
            var projectComments = Export.SmartClientPlayerFormatData.Comments.Where(comment => comment.IsProjectComment);

            CommentData commentData = null;

            foreach (CommentData comment in projectComments)
            {
                commentData = comment.Clone() as CommentData;
                commentData.CommentEditMode = ProjectCommentEditMode;

                CommentViewModel commentViewModel = new CommentViewModel(commentData);

                result.Add(commentViewModel);
            }
        }

        private void AddComments(System.Collections.ObjectModel.Collection<CommentViewModel> result)
        {
            CommentData commentData = null;
            CommentViewModel commentViewModel;

            IEnumerable<CommentData> nonProjectComments = Export.SmartClientPlayerFormatData.Comments.Where(comment => !comment.IsProjectComment);
            // The identity Select just enumerates the included view item settings. Entries without
            // an ExportDeviceSetting are skipped below.
            IEnumerable<ExportSettingsViewModel> includedDevices = Export.IncludedViewItemsSettings.Select(exportSetting => exportSetting);

            foreach (ExportSettingsViewModel exportSetting in includedDevices)
            {
                if (exportSetting.Model.ExportDeviceSetting != null)
                {
                    commentData = null;

                    // This looks for a stored non-project comment whose Id equals the setting's
                    // Id; the first match is used.
                    foreach (CommentData comment in nonProjectComments)
                    {
                        if (comment.Id == exportSetting.Id)
                        {
                            commentData = comment.Clone() as CommentData;
                            break;
                        }
                    }

                    // A device with no stored comment gets a new comment named after the device,
                    // using the device comments edit mode. A stored comment that was found keeps
                    // whatever edit mode it already carries.
                    if (commentData == null)
                    {
                        commentData = new CommentData(exportSetting.Id) { DisplayName = exportSetting.Model.ExportDeviceSetting.DeviceName, CommentEditMode = DeviceCommentsEditMode };
                    }

                    commentViewModel = new CommentViewModel(commentData);

                    result.Add(commentViewModel);
                }
            }
        }

        /// <summary>
        /// Each view model in the list has its Model passed to UpdateOrAddComment, in list order.
        /// </summary>
        internal void UpdateComments(IList<CommentViewModel> modifiedCommentViewModels)
        {
            foreach (CommentViewModel exportComment in modifiedCommentViewModels)
            {
                Export.SmartClientPlayerFormatData.UpdateOrAddComment(exportComment.Model);
            }
        }

        private void ShowComments()
        {
            CommentsWindowViewModel commentsWindowViewModel = new CommentsWindowViewModel(BuildCommentViewModelsForEditing(), Export.SmartClientPlayerFormatData.AlwaysIncludeThisProjectComment);
            // GetValueOrDefault treats a null dialog result like false. Only an explicit true
            // writes the comments and the always-include flag back to the model.
            bool? dialogOK = DialogController.ShowDialog(commentsWindowViewModel, DialogController.GetWindowContextFromActiveWindow());
            if (dialogOK.GetValueOrDefault())
            {
                UpdateComments(commentsWindowViewModel.Comments);
                Export.SmartClientPlayerFormatData.AlwaysIncludeThisProjectComment = commentsWindowViewModel.AlwaysIncludeThisProjectComment;
            }
        }
    }

    /// <summary>
    /// Pairs a localized label with an encryption strength. ToString returns the label, so any
    /// display that relies on ToString shows DisplayName.
    /// </summary>
    internal class EncryptionStrengthItem
    {
        public string DisplayName { get; set; }
        public EncryptionStrength Strength { get; set; }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}
