/*
 * Adds or edits a video wall preset's name and description in a modal dialog, with the mode chosen
 * by the DialogOption given to the constructor. Load copies the preset's values into the text
 * boxes, and OK writes the trimmed text back and then calls Create or Update on the preset. Name
 * errors keep the dialog open and return focus to the name box. Other errors and Cancel undo any
 * unsaved changes to the shared preset object, so the caller's preset is left unchanged after a
 * failure.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using VideoOS.Administration.Client;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Summary description for DialogVideoWallPresetsAddRename.
    /// </summary>
    public class DialogVideoWallPresetsAddRename : HelpForm
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Preset object supplied by the caller and changed in place; OK writes to it and failures
        /// or Cancel undo its changes.
        /// </summary>
        private VideoWallPreset _videoWallPreset;
        /// <summary>
        /// Chooses between Create and Update in the OK handler, and sets the help topic.
        /// </summary>
        private DialogOption _dialogOption;
        private UltraLabel lblName;
        private UltraTextEditor txtName;
        private UltraLabel lblDescription;
        private UltraTextEditor txtDescription;
        private UltraButton cmdOK;
        private UltraButton cmdCancel;

        #region Public methods

        public enum DialogOption
        {
            Add,
            Edit,
        }

        public DialogVideoWallPresetsAddRename()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// The constructor to use; the parameterless one leaves _videoWallPreset null, which Load
        /// would then dereference.
        /// </summary>
        public DialogVideoWallPresetsAddRename(VideoWallPreset videoWallPreset, DialogOption dialogOption)
            : this()
        {
            _videoWallPreset = videoWallPreset;
            _dialogOption = dialogOption;

            if (dialogOption == DialogOption.Add)
                helpTopic = "DialogAddVideoWallPreset";
            else if (dialogOption == DialogOption.Edit)
                helpTopic = "DialogEditVideoWallPreset";
        }

        #endregion

        #region Form events

        private void DialogVideoWallPresetsAddRename_Load(object sender, EventArgs e)
        {
            // The designer caption is used as a format string, and the short application name
            // fills its placeholder.
            Text = string.Format(CultureInfo.InvariantCulture, Text, OemResources.Instance.VideoWall.ApplicationNameShort);
            // Setting the name here can raise txtName_ValueChanged, which sets whether OK is
            // enabled from the loaded name.
            txtName.Text = _videoWallPreset.Name;
            txtDescription.Text = _videoWallPreset.Description;
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            // Values are trimmed before saving, so a name of "  Lobby " is stored as "Lobby".
            _videoWallPreset.Name = txtName.Text.Trim();
            _videoWallPreset.Description = txtDescription.Text.Trim();

            // Set true by errors that end the edit; the success path and name errors leave it
            // false.
            bool cancelEdit = false;
            try
            {
                using (new WaitCursor())
                {
                    if (_dialogOption == DialogOption.Add)
                        _videoWallPreset.Create();
                    else if (_dialogOption == DialogOption.Edit)
                        _videoWallPreset.Update();
                }

                DialogResult = DialogResult.OK;
            }
            catch (VideoWallPresetCreationException ex)
            {
                // Creation and rename errors keep the dialog open with the edited values still on
                // the preset, so the user can change the name and press OK again.
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex.Message, this);
                DialogResult = DialogResult.None;
                txtName.Focus();
            }
            catch (VideoWallPresetRenameException ex)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex.Message, this);
                DialogResult = DialogResult.None;
                txtName.Focus();
            }
            catch (VideoWallPresetNoVideoWallException ex)
            {
                // A missing video wall or an update error ends the edit: the changes are undone
                // below and the dialog closes.
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex.Message, this);
                cancelEdit = true;
            }
            catch (VideoWallPresetUpdateException ex)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex.Message, this);
                cancelEdit = true;
            }
            catch (VmoException ex)
            {
                // When the exception is rethrown, the undo below does not run.
                if (StaticApp.App.ShowExceptionCheck4Rethrow(ex))
                    throw;
                cancelEdit = true;
            }

            // Reached with cancelEdit false after success (DialogResult OK) or after a name error
            // (DialogResult None).
            if (!cancelEdit)
                return;

            // Reverts the Name and Description assigned at the top of this method before the
            // dialog closes.
            if (_videoWallPreset.IsDirty)
                _videoWallPreset.Undo();

            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Runs before the dialog closes through the button's DialogResult of Cancel. It undoes
        /// changes that an earlier failed OK left on the preset.
        /// </summary>
        private void cmdCancel_Click(object sender, EventArgs e)
        {
            if (_videoWallPreset.IsDirty)
                _videoWallPreset.Undo();
        }

        private void txtName_ValueChanged(object sender, EventArgs e)
        {
            // OK is enabled only while the name holds at least one non-whitespace character; "   "
            // disables it.
            cmdOK.Enabled = txtName.Text.Trim().Length != 0;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogVideoWallPresetsAddRename));
            this.lblName = new Infragistics.Win.Misc.UltraLabel();
            this.txtName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblDescription = new Infragistics.Win.Misc.UltraLabel();
            this.txtDescription = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.cmdOK = new Infragistics.Win.Misc.UltraButton();
            this.cmdCancel = new Infragistics.Win.Misc.UltraButton();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDescription)).BeginInit();
            this.SuspendLayout();
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.Name = "lblName";
            // 
            // txtName
            // 
            resources.ApplyResources(this.txtName, "txtName");
            this.txtName.MaxLength = 256;
            this.txtName.Name = "txtName";
            this.txtName.ValueChanged += new System.EventHandler(this.txtName_ValueChanged);
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, "lblDescription");
            this.lblDescription.Name = "lblDescription";
            // 
            // txtDescription
            // 
            resources.ApplyResources(this.txtDescription, "txtDescription");
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Scrollbars = System.Windows.Forms.ScrollBars.Vertical;
            // 
            // cmdOK
            // 
            resources.ApplyResources(this.cmdOK, "cmdOK");
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdCancel
            // 
            resources.ApplyResources(this.cmdCancel, "cmdCancel");
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            this.cmdCancel.Name = "cmdCancel";
            // 
            // DialogVideoWallPresetsAddRename
            // 
            this.AcceptButton = this.cmdOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.cmdCancel;
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DialogVideoWallPresetsAddRename";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.DialogVideoWallPresetsAddRename_Load);
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDescription)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
