/*
 * Adds a batch of identities to a role on a background worker while a progress bar and label show
 * how far it has got. Initialize must run before the form loads, because loading starts the worker
 * at once. DoWork counts each slot, collects the identities added and the names of failures, and
 * reports each step to OnProgressChanged. OnCompleted shows any exception result and closes the
 * dialog, and the caller then reads IdentitiesAdded and IdentitiesUnresolved.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;

using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn
{
    public class AddMemberProgressDialog : Form
    {
        public AddMemberProgressDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Input identities; DoWork overwrites each successful slot with the identity returned by
        /// AddMember, and because the array is shared, the caller's array changes too.
        /// </summary>
        private Identity[] _identityArray;

        private Role _selectedRole;
        private List<Identity> _identityList = new List<Identity>();
        private List<string> _unresolvedIdentities = new List<string>();
        /// <summary>
        /// Counts null slots and successful adds but not failures, so the bar can stop short of
        /// Maximum; with three identities of which one is already a member, it ends at 2.
        /// </summary>
        private int _counter;

        private System.ComponentModel.IContainer components;
        private Infragistics.Win.UltraWinProgressBar.UltraProgressBar progressStatus;
        private Infragistics.Win.Misc.UltraButton btnCancel;
        private System.ComponentModel.BackgroundWorker addMemberWorker;
        private Infragistics.Win.Misc.UltraLabel lblIdentity;

        /// <summary>
        /// Wraps the live list rather than a copy, so it shows the state at the time it is read.
        /// </summary>
        public ReadOnlyCollection<Identity> IdentitiesAdded => new ReadOnlyCollection<Identity>(_identityList);

        public ReadOnlyCollection<string> IdentitiesUnresolved => new ReadOnlyCollection<string>(_unresolvedIdentities);

        public void Initialize(Role selectedRole, Identity[] identityArray)
        {
            _identityArray = identityArray;
            _selectedRole = selectedRole;
            _counter = 0;
            progressStatus.Minimum = 0;
            progressStatus.Maximum = _identityArray.Length;
            progressStatus.Value = 0;

            addMemberWorker.WorkerReportsProgress = true;
            addMemberWorker.WorkerSupportsCancellation = true;
            // Each call attaches these handlers again, so one Initialize per dialog keeps each
            // event handled once.
            addMemberWorker.ProgressChanged += OnProgressChanged;
            addMemberWorker.DoWork += DoWork;
            addMemberWorker.RunWorkerCompleted += OnCompleted;
        }

        private void OnLoad(object sender, EventArgs e)
        {
            // The worker's handlers and data are set in Initialize, so it must already have run.
            addMemberWorker.RunWorkerAsync();
        }

        private void DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                if (_identityArray != null)
                {
                    for (int i = 0; i < _identityArray.Length; i++)
                    {
                        try
                        {
                            if (_identityArray[i] == null)
                            {
                                System.Threading.Interlocked.Increment(ref _counter);
                                addMemberWorker.ReportProgress(0, new ProgressInfo(_counter, null));
                            }
                            else
                            {
                                // The returned identity replaces the input slot; if AddMember
                                // throws, the slot keeps the input identity, and the general catch
                                // then records it by distinguished name.
                                _identityArray[i] = _selectedRole.AddMember(_identityArray[i].DomainAccountName);
                                _identityList.Add(_identityArray[i]);
                                System.Threading.Interlocked.Increment(ref _counter);
                                addMemberWorker.ReportProgress(0, new ProgressInfo(_counter, _identityArray[i]));
                                // Cancellation is checked only after a successful add, so the
                                // current identity is finished before the loop stops.
                                if (addMemberWorker.CancellationPending)
                                {
                                    Utils.ShowMessageAsInformation(OemResources.Instance.Manager.ApplicationName, Properties.AddInResources.AddMemberInfo, this);
                                    break;
                                }
                            }
                        }
                        catch (VmoUnauthorizedAccessException ex)
                        {
                            // An authorization failure ends the whole run and skips the
                            // unresolved-list step below, so the exception stays the result.
                            e.Result = ex;
                            return;
                        }
                        catch (AddMemberAlreadyMemberException)
                        {
                            // silently ignore
                        }
                        catch (Exception)
                        {
                            // Records each failed identity once by distinguished name, then the
                            // loop moves on to the next one.
                            if (_identityArray[i] != null && !_unresolvedIdentities.Contains(_identityArray[i].DistinguishedName))
                            {
                                _unresolvedIdentities.Add(_identityArray[i].DistinguishedName);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                e.Result = ex;
            }
            // A non-empty unresolved list replaces any exception that the outer catch stored as
            // the result.
            if (_unresolvedIdentities.Count > 0)
            {
                e.Result = _unresolvedIdentities;
            }
        }

        private void OnCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Result != null)
            {
                var ex = e.Result as Exception;
                if (ex != null)
                {
                    // Only Exception results are shown here; a list of unresolved names is left
                    // alone, and the dialog still closes.
                    if (VideoOS.Administration.Client.StaticApp.App.ShowExceptionCheck4Rethrow(ex))
                    {
                        throw ex;
                    }
                }
            }

            Close();
        }

        private void OnProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            var progress = (ProgressInfo)e.UserState;
            progressStatus.Value = progress.Counter;
            // Null slots only move the bar forward; identities that are neither Windows users nor
            // groups leave the label on the previous name.
            if (progress.CurrentIdentity != null)
            {
                if (progress.CurrentIdentity.Type == IdentityType.WindowsUser)
                {
                    lblIdentity.Text = string.Format(System.Globalization.CultureInfo.InvariantCulture, Properties.AddInResources.AddMemberUser, progress.CurrentIdentity.DomainAccountName);
                }
                else if (progress.CurrentIdentity.Type == IdentityType.WindowsGroup)
                {
                    lblIdentity.Text = string.Format(System.Globalization.CultureInfo.InvariantCulture, Properties.AddInResources.AddMemberGroup, progress.CurrentIdentity.DomainAccountName);
                }
            }
        }

        private void OnCancel(object sender, EventArgs e)
        {
            // Only requests cancellation; DoWork stops after the identity in progress, and
            // OnCompleted still closes the form.
            addMemberWorker.CancelAsync();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Passes from the worker to OnProgressChanged the count at report time and the identity
        /// just added, or null for a skipped slot.
        /// </summary>
        private class ProgressInfo
        {
            public ProgressInfo(int counter, Identity currentIdentity)
            {
                Counter = counter;
                CurrentIdentity = currentIdentity;
            }

            public int Counter;
            public Identity CurrentIdentity;
        }

        /// <summary>
        /// Builds the bar, label and Cancel button from resources, and wires Load to OnLoad and the
        /// button to OnCancel.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddMemberProgressDialog));
            this.progressStatus = new Infragistics.Win.UltraWinProgressBar.UltraProgressBar();
            this.btnCancel = new Infragistics.Win.Misc.UltraButton();
            this.addMemberWorker = new System.ComponentModel.BackgroundWorker();
            this.lblIdentity = new Infragistics.Win.Misc.UltraLabel();
            this.SuspendLayout();
            // 
            // progressStatus
            // 
            resources.ApplyResources(this.progressStatus, "progressStatus");
            this.progressStatus.Name = "progressStatus";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.OnCancel);
            // 
            // lblIdentity
            // 
            resources.ApplyResources(this.lblIdentity, "lblIdentity");
            this.lblIdentity.Name = "lblIdentity";
            // 
            // AddMemberProgressDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblIdentity);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.progressStatus);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddMemberProgressDialog";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.OnLoad);
            this.ResumeLayout(false);
        }
    }
}
