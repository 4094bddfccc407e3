using System;
using System.ComponentModel;
using System.Windows.Forms;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Management.VmoClient;
using Infragistics.Win.Misc;
using System.Diagnostics.CodeAnalysis;
using Infragistics.Win;
using Infragistics.Shared;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Dialog for creating a new public view group.
    /// </summary>
    public class DialogAddNewViewGroup : VideoOS.Common.Controls.HelpForm
    {
        #region Private fields

        /// <summary>
        /// The view group is stored here, by OK it will be initialized.
        /// </summary>
        private ViewGroup _viewGroup;

        #endregion

		#region public properties

        /// <summary>
        /// The view group object. This will be initialized only if the user clicks the OK button and
        /// everything is OK with the properties so that Create succesfully can be called.
        /// </summary>
        public ViewGroup ViewGroup { get { return _viewGroup; }}

		#endregion

        #region Constructors and system stuff...

        /// <summary>
        /// Constructor
        /// </summary>
        public DialogAddNewViewGroup()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Event when changing value in the view group's name.
        /// The OK button will be enabled only when there is something written here.
        /// </summary>
        /// <param name="sender">Usual sender</param>
        /// <param name="e">Usual event argumetns</param>
        private void control_ValueChanged(object sender, EventArgs e)
        {
            // If we have some text write, then OK can be pressed.
            btnOK.Enabled = (txtViewGroupName.Text.Trim().Length > 0);
        }

        /// <summary>
        /// Event when pressing the OK/Create button.
        /// </summary>
        /// <param name="sender">Usual sender</param>
        /// <param name="e">Usual event arguments</param>
        private void btnOK_Click(object sender, EventArgs e)
		{
			// The WaitCursor is disposed before any catch block runs, so error messages show with
			// the normal cursor.
			try
			{
				// Waitcursor if server responds slow...
                using(new WaitCursor())
                {
                    // Check that we have read permissions for the server all the basic stuff.
                    StaticApp.App.CheckServerGenericReadPermission(this);

                    // The length check uses the untrimmed text, so leading or trailing spaces
                    // count toward the 256 limit, while the empty check below trims.
                    if (txtViewGroupName.Text.Length > 256)
                    {
                        Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxViewGroupsNameTooLong, this);
                        txtViewGroupName.Focus();
                        // btnOK has DialogResult.OK, so the click would close the dialog; setting
                        // None keeps it open for the user to correct the name.
                        DialogResult = DialogResult.None;
                        return;
                    }
                    // The OK button is already disabled for whitespace-only names by
                    // control_ValueChanged; this repeats the check for when OK is triggered in
                    // other ways, such as the Enter key through AcceptButton.
                    if (string.IsNullOrEmpty(txtViewGroupName.Text.Trim()))
                    {
                        // Something went wrong. Better to inform user.
                        Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxViewGroupEmptyName, this);
                        txtViewGroupName.Focus();
                        DialogResult = DialogResult.None;
                        return;
                    }

                    // Check if name is duplicate with existing name
                    foreach (PublicViewGroup pvg in StaticApp.App.VmoClient.ManagementServer.PublicViewGroups)
                    {
                        // The comparison is ordinal and case-sensitive against the untrimmed text,
                        // so "Lobby" and "lobby " are not treated as duplicates here.
                        if (pvg.Name.Equals(txtViewGroupName.Text))
                        {
                            // Name duplication.. that's an error.
                            Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxViewGroupDuplicate, this);
                            txtViewGroupName.Focus();
                            DialogResult = DialogResult.None;
                            return;
                        }
                    }

                    // _viewGroup is assigned before Create(); if Create() throws, ViewGroup still
                    // returns this uncreated object.
                    _viewGroup = new PublicViewGroup(StaticApp.App.VmoClient.ManagementServer);
                    _viewGroup.Name = txtViewGroupName.Text;
                    _viewGroup.Description = txtDescription.Text;
                    _viewGroup.Create();

                    // Reached only after Create() returned without throwing; the caller can then
                    // rely on ViewGroup being created on the server.
                    DialogResult = DialogResult.OK;
                    return;
                }
			}
            catch (GroupCreationException ex)
            {
                // A GroupCreationException leaves the dialog open so the user can change the name
                // and try again.
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex.Message, this);
                txtViewGroupName.Focus();
                DialogResult = DialogResult.None;
                return;
            }
			catch (ServerGroupNoGroupException ex)
			{
				// Unlike GroupCreationException, this falls through to Cancel below and closes the
				// dialog.
				Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex.Message, this);
			}
            catch (ServerGroupMaxDepthExceededException ex)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex.Message, this);
            }
            catch (VmoException ex)
            {
                // This one will check if this exception is one we do not want to show,
                // if show, then it will return true, else it will return false
                if (StaticApp.App.ShowExceptionCheck4Rethrow(ex))
                    throw;
            }

            // Reached after a server-group error or a VmoException that was not rethrown; the
            // dialog closes as cancelled even though btnOK carries OK.
            DialogResult = DialogResult.Cancel;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Managed components are released only on an explicit Dispose, not from the finalizer
            // path.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DialogAddNewViewGroup));
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            txtViewGroupName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            lblViewGroupName = new UltraLabel();
            btnCancel = new UltraButton();
            btnOK = new UltraButton();
            txtDescription = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            lblDescription = new UltraLabel();
            ((ISupportInitialize)(txtViewGroupName)).BeginInit();
            ((ISupportInitialize)(txtDescription)).BeginInit();
            SuspendLayout();
            // 
            // txtViewGroupName
            // 
            appearance3.TextTrimming = TextTrimming.None;
            resources.ApplyResources(appearance3.FontData, "appearance3.FontData");
            resources.ApplyResources(appearance3, "appearance3");
            appearance3.ForceApplyResources = "FontData|";
            txtViewGroupName.Appearance = appearance3;
            resources.ApplyResources(txtViewGroupName, "txtViewGroupName");
            txtViewGroupName.Name = "txtViewGroupName";
            txtViewGroupName.ValueChanged += new EventHandler(control_ValueChanged);
            // 
            // lblViewGroupName
            // 
            resources.ApplyResources(appearance4, "appearance4");
            resources.ApplyResources(appearance4.FontData, "appearance4.FontData");
            appearance4.ForceApplyResources = "|FontData";
            lblViewGroupName.Appearance = appearance4;
            resources.ApplyResources(lblViewGroupName, "lblViewGroupName");
            lblViewGroupName.Name = "lblViewGroupName";
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.Name = "btnCancel";
            // 
            // btnOK
            // 
            btnOK.DialogResult = DialogResult.OK;
            resources.ApplyResources(btnOK, "btnOK");
            btnOK.Name = "btnOK";
            btnOK.Click += new EventHandler(btnOK_Click);
            // 
            // txtDescription
            // 
            txtDescription.AcceptsReturn = true;
            resources.ApplyResources(txtDescription, "txtDescription");
            txtDescription.Name = "txtDescription";
            txtDescription.Scrollbars = ScrollBars.Vertical;
            // 
            // lblDescription
            // 
            resources.ApplyResources(lblDescription, "lblDescription");
            lblDescription.Name = "lblDescription";
            // 
            // DialogAddNewViewGroup
            // 
            AcceptButton = btnOK;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            Controls.Add(txtDescription);
            Controls.Add(lblDescription);
            Controls.Add(txtViewGroupName);
            Controls.Add(lblViewGroupName);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DialogAddNewViewGroup";
            ShowIcon = false;
            ShowInTaskbar = false;
            ((ISupportInitialize)(txtViewGroupName)).EndInit();
            ((ISupportInitialize)(txtDescription)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion

        private IContainer components;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor txtViewGroupName;
		private UltraLabel lblViewGroupName;
		private UltraButton btnCancel;
		private UltraButton btnOK;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor txtDescription;
		private UltraLabel lblDescription;
		#endregion
    }
}
