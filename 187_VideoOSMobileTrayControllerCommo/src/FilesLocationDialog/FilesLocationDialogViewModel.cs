/*
 * Backs a dialog in which the user picks a folder, chooses what to do with old files and watches
 * the move. Editing LocationPath marks a pending change and clears the shown progress.
 * IDataErrorInfo validation of the path gates the Apply and OK commands. Apply hands the path and
 * choice to a callback supplied by the caller. It then starts a background poll that reads the
 * investigation-move and export statuses through two delegates. The poll publishes clamped
 * progress and a state text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.TrayController.Common.Properties;
using static VideoOS.Mobile.TrayIconComm.TrayComm;
using VideoOS.Mobile.UI.Dialogs;
using VideoOS.Mobile.UI.Interfaces;
using VideoOS.Mobile.UI.ViewModel.MVVM;


namespace VideoOS.Mobile.TrayController.Common.FilesLocationDialog
{
    public class FilesLocationDialogViewModel : DialogViewModelBase, IDataErrorInfo
    {
        private string _locationPath;
        private OldFilesConfig _oldFilesAction;
        private readonly Action<string, OldFilesConfig> _setExportLocationFunc;
        private readonly GetStringActionParam _getExportSatus;
        private readonly GetIntActionParam _getInvestigationStatus;
        private bool _hasChangedLocation;
        private IDictionary<string,string> _validationErrors = new Dictionary<string, string>();
        /// <summary>
        /// -1 means no status has been read yet; UpdateMoveProgress later clamps published values
        /// to the range 0 to 100.
        /// </summary>
        public int _changeFolderProgress = -1;
        public string _changeFolderState = string.Empty;

        public FilesLocationDialogViewModel(string locationPath, string mobileSrvComputerName,
            string title, string locationTextLabel, Action<string,OldFilesConfig> setExportLocationFunc, 
            GetStringActionParam getExportSatus, GetIntActionParam getInvestigationStatus)
        {
            InitCommands();
            LocationPath = locationPath;
            SelectedOldFilesAction = OldFilesConfig.DoNothing;
            LocationTextLabel = locationTextLabel;
            Title = title;
            _setExportLocationFunc = setExportLocationFunc;
            _getExportSatus = getExportSatus;
            _getInvestigationStatus = getInvestigationStatus;
        }

        public string LocationTextLabel { get; }

        public string Title { get; }

        public DelegateCommand OkChangesCommand { get; private set; }

        public DelegateCommand ApplyChangesCommand { get; private set; }

        public DelegateCommand CancelChangesCommand { get; private set; }

        public DelegateCommand BrowsePathCommand { get; private set; }

        public bool HasChangedLocation
        {
            get => _hasChangedLocation;
            set => SetProperty(ref _hasChangedLocation, value);
        }

        public int ChangeFolderProgress
        {
            get => _changeFolderProgress;
            set => SetProperty(ref _changeFolderProgress, value);
        }


        public string ChangeFolderState
        {
            get => _changeFolderState;
            set => SetProperty(ref _changeFolderState, value);
        }


        public string LocationPath
        {
            get => _locationPath;
            set
            {
                // Only a change from one non-blank path to another counts as an edit. The
                // constructor's first assignment, made while _locationPath is still null, does not
                // set HasChangedLocation.
                if (!string.IsNullOrWhiteSpace(_locationPath) &&
                    !string.IsNullOrWhiteSpace(value))
                {
                    HasChangedLocation = true;
                    // Clears the previous move's progress and state, so they are not shown next to
                    // a newly chosen path.
                    ChangeFolderProgress = -1;
                    ChangeFolderState = string.Empty;
                }
                SetProperty(ref _locationPath, value);
            }
        }

        public OldFilesConfig SelectedOldFilesAction
        {
            get => _oldFilesAction;
            set => SetProperty(ref _oldFilesAction, value);
        }
        

        /// <summary>
        /// A cancel returns DialogResult false and a null LocationPath; otherwise the current path
        /// and the old-files choice are returned.
        /// </summary>
        public override IDialogDismissEventArgs OnDismiss(bool isCancel)
        {
            return new DismissLocationDialogArgs()
            {
                DialogResult = !isCancel,
                LocationPath = isCancel ? null : LocationPath,
                OldFilesAction = SelectedOldFilesAction,
            };
        }

        private void InitCommands()
        {
            // Apply and OK can run only while every recorded validation result is null; Cancel and
            // Browse have no condition.
            ApplyChangesCommand = new DelegateCommand(ApplyChanges, () => AreAllPropertiesValid);
            OkChangesCommand = new DelegateCommand(OkChanges, () => AreAllPropertiesValid);
            CancelChangesCommand = new DelegateCommand(CancelChanges);
            BrowsePathCommand = new DelegateCommand(BrowsePath);
        }

        private void ApplyChanges()
        {
            // The flag is cleared before the callback runs, so a later OK treats the applied path
            // as no longer pending.
            HasChangedLocation = false;
            _setExportLocationFunc?.Invoke(LocationPath, this.SelectedOldFilesAction);
            // Polling runs on a thread-pool task, so the status loop does not block the caller; it
            // starts only after the callback has returned.
            Task.Factory.StartNew(RefreshTask);
        }

        private void CancelChanges()
        {
            OnRequestDismissDialog(true);
        }

        private void OkChanges()
        {
            // Passes true when no unapplied edit remains (the path was never edited, or Apply
            // already ran) and false while an edit is pending.
            OnRequestDismissDialog(!HasChangedLocation);
        }

        private void BrowsePath()
        {
            // The picker opens at the current path; if it is cancelled, LocationPath stays
            // unchanged.
            var folderDialog=new FolderBrowserDialog{SelectedPath=LocationPath};
            if (folderDialog.ShowDialog() == DialogResult.OK)
                LocationPath = folderDialog.SelectedPath;
        }
        #region validation
        /// <summary>
        /// True while the error map is empty, that is, before any property has been validated.
        /// </summary>
        public virtual bool AreAllPropertiesValid => _validationErrors.All(error => error.Value == null);
        public string Error => AreAllPropertiesValid ? null : _validationErrors.Values.FirstOrDefault(error => error != null);

        /// <summary>
        /// A result is stored for every property asked about, as null when no rule exists, so
        /// AreAllPropertiesValid always reflects the latest check.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                string validationMessage = null;
                if (columnName == nameof(LocationPath))
                    validationMessage = ValidateLocationPath();

                _validationErrors[columnName] = validationMessage;
                RaiseCanExecuteAll();
                return validationMessage;
            }
        }

        private string ValidateLocationPath()
        {
            string result = null;
            try
            {
                // A rooted path is accepted only if GetFullPath leaves it unchanged.
                // C:\data\..\exports becomes C:\exports and is rejected, as is the drive-relative
                // C:exports. Null and relative paths fail the root check, and exceptions such as
                // those for invalid characters also mark the path invalid.
                if (Path.IsPathRooted(LocationPath))
                {
                    var validatedLocation = Path.GetFullPath(LocationPath);
                    result = LocationPath.Equals(validatedLocation) ? null : Properties.Resources.EmptyOrInvalidPath;
                }
                else
                    result = Properties.Resources.EmptyOrInvalidPath;
            }
            catch
            {
                result = Properties.Resources.EmptyOrInvalidPath;
            }
            
            return result;
        }

        #endregion

        private void RefreshTask()
        {
            string exportProcStatus=string.Empty;
            int moveProcStatus=-1;
            var folderState = ChangeFolderStates.Unreachable;

            // Loops until the server reports no pending work or cannot be reached; Done does not
            // end the loop by itself.
            while (folderState != ChangeFolderStates.Waiting)
            {
                // The investigation status is asked for first: 0 or less means waiting, 1 to 100
                // processing, and above 100 done. For example, 42 gives Processing.
                if(_getInvestigationStatus(out moveProcStatus) == CommonReturnCode.Ok)
                {
                    if (moveProcStatus <= 0)
                        folderState = ChangeFolderStates.Waiting;
                    else if (moveProcStatus > 100)
                        folderState = ChangeFolderStates.Done;
                    else
                        folderState = ChangeFolderStates.Processing;
                    
                }
                else if(_getExportSatus(out exportProcStatus) == CommonReturnCode.Ok)
                {
                    // Used only when the investigation call failed: "Yes" means processing, and
                    // any other text means waiting.
                    folderState = 
                        exportProcStatus == "Yes" ? ChangeFolderStates.Processing : ChangeFolderStates.Waiting;
                }
                else
                {
                    // Both calls failed, so the state is published once as unreachable and polling
                    // stops.
                    folderState = ChangeFolderStates.Unreachable;
                    UpdateMoveProgress(moveProcStatus, folderState);
                    break;
                }
                UpdateMoveProgress(moveProcStatus, folderState);
            }
        }

        public delegate CommonReturnCode GetIntActionParam(out int param);
        public delegate CommonReturnCode GetStringActionParam(out string param);

        private void UpdateMoveProgress(int progress, ChangeFolderStates folderState)
        {
            // Clamps before publishing: -1 is shown as 0, and 101 (done) as 100.
            progress = Math.Min(progress, 100);
            progress = Math.Max(progress, 0);
            // These setters run on the polling task, not on the thread that created the view
            // model.
            ChangeFolderProgress = progress;
            ChangeFolderState = ChangeFolderStatesStrings.ResourceDictionary[folderState];
        }
    }
}
