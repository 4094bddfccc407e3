/*
 * Shows, in a modal dialog, the roles that one identity on the management server belongs to. The
 * identity is found from a typed account name, or from an object chosen in the directory object
 * picker. Every successful lookup ends in RefreshListView, which rebuilds listRoles from the
 * identity's membership. A name without a backslash is tried both as an account name and as a
 * "[BASIC]\name" account; if both exist, a warning is shown and the list is not refreshed. Editing
 * the user text clears the list, so roles from an earlier lookup are not shown next to a different
 * name.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinListView;
using VideoOS.Administration.Client;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;
using SearchFactor = VideoOS.Management.Common.SearchFactor;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// Help form, which shows a list of roles for a specified Basic User Name.
    /// </summary>
    public class DialogRoleSecurity : HelpForm
    {
        #region constructor/destructor

        /// <summary>
        /// Initializes a new instance of the DialogRoleSecurity class.
        /// </summary>
        public DialogRoleSecurity()
        {
            InitializeComponent();
        }

        #endregion

        #region methods

        /// <summary>
        /// Displays this dialog as modal dialog for the specified Basic User Name.
        /// </summary>
        /// <param name="basicUserName">The Basic User Name, for which roles should be shown.</param>
        public void ShowForBasicUser(string basicUserName)
        {
            // The text is set before the refresh because setting it raises ValueChanged, and
            // OnUserChanged then clears the list; the refresh fills it afterwards.
            this.txtUser.Text = basicUserName;
            RefreshListViewForBasicUser(this.txtUser.Text);
            // The list is filled before the dialog opens; if no basic user matches, the dialog
            // opens with an empty list and no message.
            ShowDialog();
        }

        #endregion

        #region UI events

        private void OnSelectUser(object sender, EventArgs e)
        {
            DirectoryObject[] selObjects;
            try
            {
                // A COMException from the picker is reported and ends the handler; a null result
                // leaves the dialog unchanged.
                selObjects = ObjectPickerEx.ShowUserObjectPicker(this);
            }
            catch (COMException ex)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName,
                                         Properties.Forms.MsgBoxErrorShowingADObjectPicker, ex, this);
                return;
            }
            if (selObjects == null)
            {
                return;
            }
            try
            {
                Cursor = Cursors.WaitCursor;

                // Only the first picked object is used, looked up by its distinguished name.
                Identity identity = StaticApp.App.VmoClient.ManagementServer.SecuritySection.ReadIdentity(SearchFactor.DistinguishedName,
                                                                                                selObjects[0].Path,
                                                                                                QueryMembership.Expanded);
                if (identity != null)
                {
                    // Setting the text clears the list through OnUserChanged; RefreshListView then
                    // fills it for this identity.
                    txtUser.Text = identity.DomainAccountName;
                    RefreshListView(identity);
                }
                else
                {
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName,
                                             string.Format(System.Globalization.CultureInfo.CurrentCulture,
                                                           Properties.Forms.MsgBoxCouldNotIdentifyUser,
                                                           selObjects[0].Name), this);
                }
            }
            finally
            {
                // Restores the cursor on every exit path, including an exception thrown by
                // ReadIdentity, which this handler does not catch.
                Cursor = Cursors.Default;
            }
        }

        private void OnRefresh(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(txtUser.Text))
                {
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName,
                                             Properties.Forms.MsgBoxRuleSecurityNoUserEntered, this);
                    txtUser.Focus();
                    return;
                }

                Cursor = Cursors.WaitCursor;
                try
                {
                    Identity identity = null;
                    bool isInDomain = txtUser.Text.Split('\\').Length > 1;
                    identity = StaticApp.App.VmoClient.ManagementServer.SecuritySection.ReadIdentity(SearchFactor.AccountName,
                                                                                            txtUser.Text,
                                                                                            QueryMembership.Expanded);
                    if (identity != null)
                    {
                        // An unqualified name that also matches a "[BASIC]\" account is ambiguous,
                        // so the warning shows the domain of the account that was found and no
                        // roles are listed.
                        if (!isInDomain)
                        {
                            //now test if also a basic user exists with such name
                            if (GetBasicUserIdentity(txtUser.Text) != null)
                            {
                                //if exists, we have a name conflict
                                Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, 
                                    string.Format(System.Globalization.CultureInfo.CurrentCulture,
                                        Properties.Forms.UserLookupDiscrepancy, identity.Domain), this);
                                return;
                            }
                        }
                        RefreshListView(identity);
                    }
                    else
                    {
                        // The basic-user lookup runs only for unqualified names, because the &&
                        // short-circuits. If it succeeds, the list is already filled and the error
                        // is skipped.
                        if (!isInDomain && RefreshListViewForBasicUser(txtUser.Text))
                        {
                            //we found such basic user
                            return;
                        }

                        //no match found at all
                        Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName,
                                                 string.Format(System.Globalization.CultureInfo.CurrentCulture,
                                                               Properties.Forms.MsgBoxCouldNotIdentifyUser,
                                                               txtUser.Text), this);
                    }
                }
                catch (VideoOS.Management.VmoClient.ConnectionFailureException exc)
                {
                    // Only connection failures are reported here; other exceptions still pass
                    // through the finally block below.
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, exc.Message, this);
                }
            }
            finally
            {
                // btnRefresh is the AcceptButton and carries DialogResult.OK, so resetting to None
                // keeps the dialog open after Refresh or Enter.
                DialogResult = DialogResult.None;
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Prefixes the name with the basic-user marker; "operator" becomes "[BASIC]\operator".
        /// Returns whatever ReadIdentity returns, and callers treat null as no such user.
        /// </summary>
        private static Identity GetBasicUserIdentity(string basicUserName)
        {
            string account = String.Format(System.Globalization.CultureInfo.CurrentCulture,
                    "[BASIC]\\{0}", basicUserName);

            return StaticApp.App.VmoClient.ManagementServer.SecuritySection.ReadIdentity(SearchFactor.AccountName,
                    account, QueryMembership.Expanded);
        }

        /// <summary>
        /// Returns true only when the basic user was found and the list was rebuilt; on false the
        /// list is left as it was.
        /// </summary>
        private bool RefreshListViewForBasicUser(string basicUserName)
        {
            Identity identity = GetBasicUserIdentity(basicUserName);
            if (identity != null)
            {
                RefreshListView(identity);
                return true; 
            }
            return false;
        }

        /// <summary>
        /// Keeps the list in step with the text: any edit removes roles that belong to the previous
        /// name.
        /// </summary>
        private void OnUserChanged(object sender, EventArgs e)
        {
            if (listRoles.Items.Count > 0)
            {
                listRoles.Items.Clear();
            }
        }

        private void RefreshListView(Identity identity)
        {
            // The list is cleared first, so an identity with no usable memberships leaves it
            // empty.
            listRoles.Items.Clear();
            foreach (String roleId in identity.MemberOf)
            {
                Guid guid;
                try
                {
                    // Membership entries that are not valid GUID strings are skipped rather than
                    // failing the whole list.
                    guid = new Guid(roleId);
                }
                catch
                {
                    continue;
                }
                Role role = StaticApp.App.VmoClient.ManagementServer.SecuritySection.Roles[guid];
                // GUIDs for which the Roles collection returns null are left out; each remaining
                // role becomes an item keyed by its id, showing its name.
                if (role != null)
                {
                    UltraListViewItem li = new UltraListViewItem(role.Id.ToString());
                    li.Appearance.Image = 18;
                    li.Value = role.Name;
                    listRoles.Items.Add(li);
                }
            }
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if(disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }
        #endregion

        #region design code
        /// <summary>
        /// Designer layout. Its wiring drives the dialog: ValueChanged calls OnUserChanged,
        /// btnSelectUser calls OnSelectUser, btnRefresh is the AcceptButton and calls OnRefresh,
        /// and btnClose is the CancelButton.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogRoleSecurity));
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.txtUser = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.listRoles = new Infragistics.Win.UltraWinListView.UltraListView();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.btnSelectUser = new Infragistics.Win.Misc.UltraButton();
            this.btnClose = new Infragistics.Win.Misc.UltraButton();
            this.btnRefresh = new Infragistics.Win.Misc.UltraButton();
            ((System.ComponentModel.ISupportInitialize)(this.txtUser)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.listRoles)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraLabel1
            // 
            resources.ApplyResources(appearance1, "appearance1");
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            appearance1.ForceApplyResources = "|FontData";
            this.ultraLabel1.Appearance = appearance1;
            resources.ApplyResources(this.ultraLabel1, "ultraLabel1");
            this.ultraLabel1.Name = "ultraLabel1";
            // 
            // txtUser
            // 
            resources.ApplyResources(this.txtUser, "txtUser");
            this.txtUser.Name = "txtUser";
            this.txtUser.ValueChanged += OnUserChanged;
            // 
            // listRoles
            // 
            resources.ApplyResources(this.listRoles, "listRoles");
            this.listRoles.MainColumn.Text = resources.GetString("listRoles.MainColumn.Text");
            this.listRoles.MainColumn.Width = 404;
            this.listRoles.Name = "listRoles";
            this.listRoles.TabStop = false;
            this.listRoles.View = Infragistics.Win.UltraWinListView.UltraListViewStyle.Details;
            this.listRoles.ViewSettingsDetails.ColumnHeaderStyle = Infragistics.Win.HeaderStyle.Standard;
            this.listRoles.ViewSettingsDetails.FullRowSelect = true;
            // 
            // ultraLabel2
            // 
            resources.ApplyResources(appearance2, "appearance2");
            resources.ApplyResources(appearance2.FontData, "appearance2.FontData");
            appearance2.ForceApplyResources = "|FontData";
            this.ultraLabel2.Appearance = appearance2;
            resources.ApplyResources(this.ultraLabel2, "ultraLabel2");
            this.ultraLabel2.Name = "ultraLabel2";
            // 
            // btnSelectUser
            // 
            resources.ApplyResources(this.btnSelectUser, "btnSelectUser");
            this.btnSelectUser.Name = "btnSelectUser";
            this.btnSelectUser.Click += OnSelectUser;
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            // 
            // btnRefresh
            // 
            this.btnRefresh.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnRefresh, "btnRefresh");
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Click += OnRefresh;
            // 
            // DialogRoleSecurity
            // 
            this.AcceptButton = this.btnRefresh;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnSelectUser);
            this.Controls.Add(this.ultraLabel2);
            this.Controls.Add(this.listRoles);
            this.Controls.Add(this.txtUser);
            this.Controls.Add(this.ultraLabel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DialogRoleSecurity";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.txtUser)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.listRoles)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.ComponentModel.IContainer components;
        private UltraLabel ultraLabel1;
        private UltraTextEditor txtUser;
        private UltraListView listRoles;
        private UltraLabel ultraLabel2;
        private UltraButton btnSelectUser;
        private UltraButton btnClose;
        private UltraButton btnRefresh;
        #endregion

    }
}
