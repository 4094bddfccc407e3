/*
 * Collects a role name and description in one of three modes and, when OK is pressed, creates a
 * new role, renames an existing one, or copies one on the management server. Callers set
 * DialogMode, ExistingRole and, for a copy, NewName before showing the form, because the Load
 * handler reads them to choose the caption and prefill the fields. On success ExistingRole holds
 * the created, updated or copied role. On failure the handler clears DialogResult so the dialog
 * stays open behind a message.
 */
using System;
using System.Windows.Forms;
using VideoOS.Administration.Client;
using VideoOS.Management.VmoClient;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;

namespace VideoOS.Administration.AddIn
{
    public partial class DialogAddNewRenameRole : HelpForm
    {
        /// <summary>
        /// The existing role when copy or edit mode
        /// </summary>
        public Role ExistingRole { get; set; }
        /// <summary>
        /// The Dialog Mode
        /// </summary>
        public DialogModeRole DialogMode { get; set; }
        /// <summary>
        /// The new name for the copy role
        /// </summary>
        public string NewName { get; set; }


        public DialogAddNewRenameRole()
        {
            InitializeComponent();
            // Add is the default, so a caller that sets nothing gets an empty add dialog; because
            // it is set after InitializeComponent, a caller can still override it before the form
            // loads.
            DialogMode = DialogModeRole.Add;
        }
        private void DialogAddNewRenameRole_Load(object sender, EventArgs e)
        {
            // Display copy, edit or add mode
            if (DialogMode == DialogModeRole.Edit)
            {
                Text = Properties.Forms.DialogCaptionRenameRole;
                // Edit and Copy both dereference ExistingRole here, so it must be set before the
                // form is shown in those modes.
                txtName.Text = ExistingRole.Name;
                txtDescription.Text = ExistingRole.Description;
            }
            else if (DialogMode == DialogModeRole.Copy)
            {
                Text = Properties.Forms.DialogCaptionCopyRole;
                // Copy prefills the proposed name from NewName rather than from the source role,
                // while the description still comes from ExistingRole.
                txtName.Text = NewName;
                txtDescription.Text = ExistingRole.Description;
            }
            else
            {
                Text = Properties.Forms.DialogCaptionAddRole;
            }

            // Runs once after the prefill, so OK starts disabled whenever the name field is empty,
            // as it is in Add mode.
            UpdateControls();            
        }
        //Ok clicked
        private void OnOK(object sender, EventArgs e)
        {
            // This call sits outside the try, so an exception from this check is not caught or
            // reported by this handler.
            StaticApp.App.CheckServerGenericReadPermission(this);
            try
            {
                //Add
                if (DialogMode == DialogModeRole.Add)
                {
                    Role role = new Role(StaticApp.App.VmoClient.ManagementServer);
                    role.Name = txtName.Text.Trim();
                    role.Description = txtDescription.Text;
                    // A new role starts with only Smart Client logon allowed; the name is trimmed
                    // but the description is stored as typed.
                    role.AllowMobileClientLogOn = false;
                    role.AllowSmartClientLogOn = true;
                    role.AllowWebClientLogOn = false;
                    
                    try
                    {
                        role.Create();
                        // After creation the retention option role relations are refreshed, and
                        // ExistingRole is pointed at the new role so the caller can read it once
                        // the dialog closes.
                        StaticApp.App.VmoClient.ManagementServer.RetentionOptionRoleRelations.Refresh(false);
                        ExistingRole = role;
                    }
                    catch (RoleCreationException creationException)
                    {
                        // cmdOK carries DialogResult.OK, which would close the form; resetting it
                        // to None keeps the dialog open so the user can correct the input.
                        DialogResult = DialogResult.None;
                        Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, creationException.Message, this);
                    }
                    catch (VmoException vmoException)
                    {
                        DialogResult = DialogResult.None;
                        Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, vmoException.Message, this);
                    }
                }

                //Edit
                if (DialogMode == DialogModeRole.Edit)
                {                    
                    // Unlike Add and Copy, the name is assigned here without trimming.
                    ExistingRole.Name = txtName.Text;
                    ExistingRole.Description = txtDescription.Text;

                    try
                    {
                        ExistingRole.Update();
                    }
                    catch (VmoException vmoException)
                    {                        
                        DialogResult = DialogResult.None;
                        Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, vmoException.Message, this);
                    }
                }
                //Copy
                if (DialogMode == DialogModeRole.Copy)
                {
                    try
                    {
                        // ExistingRole is replaced by the returned copy, so after success it no
                        // longer refers to the source role; the name and description are both
                        // trimmed.
                        ExistingRole = ExistingRole.CopyRole(txtName.Text.Trim(), txtDescription.Text.Trim());
                        StaticApp.App.VmoClient.ManagementServer.RetentionOptionRoleRelations.Refresh(false);

                    }
                    catch (RoleCreationException creationException)
                    {
                        DialogResult = DialogResult.None;
                        Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, creationException.Message, this);
                    }
                    catch (VmoException vmoException)
                    {
                        DialogResult = DialogResult.None;
                        Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, vmoException.Message, this);
                    }
                }
            }
            catch (Exception ex)
            {
                DialogResult = DialogResult.None;
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex, this);
            }
        }
        private void UpdateControls()
        {
            // OK is enabled only for a name with non-whitespace text: "   " trims to length 0 and
            // disables it, while " A " enables it.
            cmdOK.Enabled = (txtName.Text.Trim().Length > 0);        
        }
      
        private void txtName_TextChanged(object sender, EventArgs e)
        {
            UpdateControls();
        }        
    }
}
