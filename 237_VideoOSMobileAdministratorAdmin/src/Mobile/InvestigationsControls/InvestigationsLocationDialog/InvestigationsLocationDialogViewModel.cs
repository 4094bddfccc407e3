/*
 * A view model for a dialog that picks a location path and an action for existing exports. The
 * constructor builds the commands, records whether the mobile server runs on this machine, sets
 * the path and defaults the action to DoNothing. Validation works through the IDataErrorInfo
 * indexer, which stores each property's message and re-queries the commands. Apply is allowed only
 * while no stored message exists. Apply and Cancel request dismissal, and OnDismiss packages the
 * result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.UI.Dialogs;
using VideoOS.Mobile.UI.ViewModel.MVVM;
using VideoOS.Mobile.UI.Extensions;
using VideoOS.Mobile.UI.Interfaces;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.InvestigationsControls.InvestigationsLocationDialog
{
    public class InvestigationsLocationDialogViewModel : DialogViewModelBase, IDataErrorInfo
    {
        private string _locationPath;
        private OldExportsConfig _oldInvestigationsAction;
        private bool _isMobileServerOnCurrentMachine;
        /// <summary>
        /// Maps each property name to its last validation message, where null means valid. Entries
        /// appear only after a binding queries the indexer.
        /// </summary>
        private readonly IDictionary<string, string> _validationErrors = new Dictionary<string, string>();

        public InvestigationsLocationDialogViewModel(string locationPath,string mobileSrvComputerName)
        {
            InitCommands();

            // A plain string comparison, so it is ordinal and case-sensitive: "SRV01" against
            // "srv01" gives false.
            IsMobileServerOnCurrentMachine = Environment.MachineName == mobileSrvComputerName;
            LocationPath = locationPath;
            SelectedOldInvestigationsAction = OldExportsConfig.DoNothing;
        }

        #region Commands

        public DelegateCommand ApplyChangesCommand { get; private set; }
        public DelegateCommand CancelChangesCommand { get; private set; }
        public DelegateCommand BrowsePathCommand { get; private set; }

        #endregion

        #region Bindable Members

        public string LocationPath
        {
            get { return _locationPath; }
            set { SetProperty(ref _locationPath, value); }
        }

        public OldExportsConfig SelectedOldInvestigationsAction
        {
            get { return _oldInvestigationsAction; }
            set { SetProperty(ref _oldInvestigationsAction, value); }
        }

        public bool IsMobileServerOnCurrentMachine
        {
            get { return _isMobileServerOnCurrentMachine; }
            set { SetProperty(ref _isMobileServerOnCurrentMachine, value); }
        }

        public override IDialogDismissEventArgs OnDismiss(bool isCancel)
        {
            // On cancel the path is null, but the selected action is still passed back.
            return new DismissLocationDialogArgs
            {
                DialogResult = !isCancel,
                LocationPath = !isCancel ? LocationPath : null,
                OldInvestigationsAction = SelectedOldInvestigationsAction
            };
        }

        #endregion

        #region Private Methods

        private void InitCommands()
        {
            // CanExecute reads AreAllPropertiesValid. The indexer calls RaiseCanExecuteAll, so the
            // Apply state follows each validation.
            ApplyChangesCommand = new DelegateCommand(ApplyChanges, () => AreAllPropertiesValid);
            CancelChangesCommand = new DelegateCommand(CancelChanges);
            BrowsePathCommand = new DelegateCommand(BrowsePath);
        }

        private void ApplyChanges()
        {
            OnRequestDismissDialog(false);
        }

        private void CancelChanges()
        {
            OnRequestDismissDialog(true);
        }

        private void BrowsePath()
        {
            // The browser opens at the current path, and only an OK result replaces it.
            var ofg = new FolderBrowserDialog
            {
                SelectedPath = LocationPath
            };

            if(ofg.ShowDialog() == DialogResult.OK)
                LocationPath = ofg.SelectedPath;
        }

        #endregion

        #region Validation

        public virtual bool AreAllPropertiesValid
        {
            // All is true for an empty dictionary, so Apply is allowed before any validation has
            // run.
            get { return _validationErrors.All(error => error.Value == null); }
        }

        public string Error
        {
            get
            {
                // Returns the first non-null stored message when any property is invalid.
                return AreAllPropertiesValid
                           ? null
                           : _validationErrors.Values.FirstOrDefault(error => error != null);
            }
        }

        public string this[string columnName]
        {
            get
            {
                string validationMessage = null;
                // Only LocationPath is validated; any other name stores null and counts as valid.
                if (columnName == ExpressionExtentions.GetPropertyName(() => LocationPath))
                    validationMessage = ValidateLocationPath();

                // The message is stored before commands are re-queried, so CanExecute sees the new
                // state.
                _validationErrors[columnName] = validationMessage;
                RaiseCanExecuteAll();

                return validationMessage;
            }
        }

        private string ValidateLocationPath()
        {
            string validateResult = null;
            try
            {
                // Used only for its exceptions: null, empty, whitespace-only or malformed paths
                // throw and map to one message. A relative path passes, since it resolves against
                // the current directory.
                Path.GetFullPath(LocationPath);
            }
            catch
            {
                validateResult = Properties.Resources.EmptyOrInvalidPath;
            }

            return validateResult;
        }

        #endregion
    }
}
