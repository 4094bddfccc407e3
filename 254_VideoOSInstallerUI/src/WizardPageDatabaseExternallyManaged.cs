/*
 * Shows a wizard page where the user chooses between a database the installer creates and manages
 * and a pre-created, externally managed one. The constructor builds the controls, presets the
 * choice from the installer manager's IS_EXTERNALLY_MANAGED parameter, and then loads localized
 * texts. CollectParameters turns the choice into string parameters, and OnBeforeContinue stores it
 * in global data. Activating the page adjusts the wizard's shared navigation buttons.
 */
using System.Windows.Forms;
using VideoOS.Installer.UI.Framework;
using VideoOS.Installer.Manager;
using System.Collections.Generic;
using System.Globalization;

namespace VideoOS.Installer.UI
{
    public class WizardPageDatabaseExternallyManaged : WizardPageBase
    {
        #region Private fields

        private System.ComponentModel.IContainer components = null;
        private RadioButton radioButtonManagedDatabase;
        private RadioButton radioButtonExternallyManagedDatabase;
        private System.Windows.Forms.Label labelHeadline;
        private System.Windows.Forms.Label labelSubHeading;
        private System.Windows.Forms.Label labelManagedDatabase;
        private System.Windows.Forms.Label labelExternallyManagedDatabase;

        #endregion

        #region Constructor

        public WizardPageDatabaseExternallyManaged()
        {
            InitializeComponent(); // Initialize form components

            // This must run after InitializeComponent, because the radio buttons exist only from
            // then on. The designer checks the managed button, so that stays the default when no
            // parameter is stored.
            SetControlsState();

            // Resource strings replace the designer's fixed texts on every label and radio button.
            LoadResources();
        }
        #endregion

        #region Event handling

        void WizardPage_PageActivated(object sender, PageEventArgs e)
        {
            this.Wizard.ShowNavigationButtons();
            this.Wizard.NextButton.Show();
            this.Wizard.CancelButton.Text = Properties.Resources.btn_Cancel;

            // If Back and Next share a location, Back is moved left by its own width plus 2
            // pixels. For example, X=500 with width 75 becomes X=423. The positions then differ,
            // so later activations do not move it again.
            if (this.Wizard.BackButton.Location == this.Wizard.NextButton.Location)
            {
                this.Wizard.BackButton.Location =
                    new System.Drawing.Point(this.Wizard.BackButton.Location.X - this.Wizard.BackButton.Width - 2, this.Wizard.BackButton.Location.Y);
            }
        }

        private void LoadResources()
        {
            labelHeadline.Text = Properties.Resources.DatabaseExternallyManaged_Headline;
            labelSubHeading.Text = Properties.Resources.DatabaseExternallyManaged_Description;
            radioButtonExternallyManagedDatabase.Text = Properties.Resources.DatabaseExternallyManaged_PreCreated;
            radioButtonManagedDatabase.Text = Properties.Resources.DatabaseExternallyManaged_MeltaLio;
            labelExternallyManagedDatabase.Text = Properties.Resources.DatabaseExternallyManaged_PreCreated_Description;
            labelManagedDatabase.Text = Properties.Resources.DatabaseExternallyManaged_MeltaLio_Description;
        }

        public override void ReloadResources(CultureInfo culture)
        {
            // The base handles the culture first, and then this page's own texts are loaded again.
            base.ReloadResources(culture);
            LoadResources();
        }

        #endregion

        #region Public methods

        public override Dictionary<string, string> CollectParameters()
        {
            // Only the external button is read, and unchecked means the managed database was
            // chosen.
            bool isExternallyManaged = this.radioButtonExternallyManagedDatabase.Checked;

            Dictionary<string, string> result = new Dictionary<string, string>()
            {
                { "IS_EXTERNALLY_MANAGED", isExternallyManaged ? "true" : "false" }
            };

            // Logs the installation mode, or "Mode Unknown" when the key is absent.
            Logging.LogManager.Write("InstallationMode: " + (InstallerManager.Instance.Parameters.ContainsKey("INSTALLATION_MODE") ? InstallerManager.Instance.Parameters["INSTALLATION_MODE"] : "Mode Unknown"));
            // The key is checked before indexing, so a missing mode skips the track entry. The
            // value must match "NormalMode" exactly.
            if (InstallerManager.Instance.Parameters.ContainsKey("INSTALLATION_MODE") && InstallerManager.Instance.Parameters["INSTALLATION_MODE"].Equals("NormalMode"))
            {
                result.Add("TRECK_ID", isExternallyManaged ? "StandaloneExternallyManaged" : "StandaloneManaged");
            }

            // The managed choice adds neither of these two keys.
            if (isExternallyManaged)
            {
                result.Add("SQL-KEEP-DATA", "yes");
                result.Add("InstallNewServerChecked", "0");
            }

            return result;
        }

        #endregion

        #region Private methods

        private void SetControlsState()
        {
            // With no stored key, the designer default is kept. Only the exact value "true"
            // selects the external option, so any other value, "True" included, leaves the managed
            // one selected.
            if (InstallerManager.Instance.Parameters.ContainsKey("IS_EXTERNALLY_MANAGED"))
            {
                radioButtonExternallyManagedDatabase.Checked = InstallerManager.Instance.Parameters["IS_EXTERNALLY_MANAGED"].Equals("true");
            }
        }

        #endregion

        /// <summary>
        /// Stores the selected database type before the wizard continues.
        /// </summary>
        public override bool OnBeforeContinue()
        {
            // Writes the same "true"/"false" strings that CollectParameters emits.
            Common.GlobalData.SetValue("IS_EXTERNALLY_MANAGED", (radioButtonExternallyManagedDatabase.Checked ? "true" : "false"), "dbExternallyManagedPage.OnBeforeContinue()");

            // This page never blocks continuing, since one of the two radio buttons is always
            // checked.
            return true;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer Code

        /// <summary> 
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "MeltaLio")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Windows.Forms.Control.set_Text(System.String)")]
        private void InitializeComponent()
        {
            this.radioButtonManagedDatabase = new System.Windows.Forms.RadioButton();
            this.radioButtonExternallyManagedDatabase = new System.Windows.Forms.RadioButton();
            this.labelHeadline = new System.Windows.Forms.Label();
            this.labelSubHeading = new System.Windows.Forms.Label();
            this.labelManagedDatabase = new System.Windows.Forms.Label();
            this.labelExternallyManagedDatabase = new System.Windows.Forms.Label();
            this.WizardPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // WizardPage
            // 
            this.WizardPage.AutoScaleDimensions = new System.Drawing.SizeF(0F, 0F);
            this.WizardPage.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.WizardPage.BackColor = System.Drawing.Color.Transparent;
            this.WizardPage.Controls.Add(this.radioButtonManagedDatabase);
            this.WizardPage.Controls.Add(this.radioButtonExternallyManagedDatabase);
            this.WizardPage.Controls.Add(this.labelHeadline);
            this.WizardPage.Controls.Add(this.labelSubHeading);
            this.WizardPage.Controls.Add(this.labelExternallyManagedDatabase);
            this.WizardPage.Controls.Add(this.labelManagedDatabase);
            this.WizardPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.WizardPage.FinishPage = false;
            this.WizardPage.FlowId = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.WizardPage.Location = new System.Drawing.Point(0, 0);
            this.WizardPage.Name = "WizardPage";
            this.WizardPage.Size = new System.Drawing.Size(634, 492);
            this.WizardPage.TabIndex = 0;
            this.WizardPage.PageActivated += new VideoOS.Installer.UI.Framework.PageEventHandler(this.WizardPage_PageActivated);
            // 
            // radioButtonManagedDatabase
            // 
            this.radioButtonManagedDatabase.AutoSize = true;
            this.radioButtonManagedDatabase.Checked = true;
            this.radioButtonManagedDatabase.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButtonManagedDatabase.Location = new System.Drawing.Point(50, 179);
            this.radioButtonManagedDatabase.Name = "radioButtonManagedDatabase";
            this.radioButtonManagedDatabase.Size = new System.Drawing.Size(329, 18);
            this.radioButtonManagedDatabase.TabIndex = 2;
            this.radioButtonManagedDatabase.TabStop = true;
            this.radioButtonManagedDatabase.Text = "&Let the MeltaLio installer create or recreate a database";
            this.radioButtonManagedDatabase.UseVisualStyleBackColor = true;
            // 
            // radioButtonExternallyManagedDatabase
            // 
            this.radioButtonExternallyManagedDatabase.AutoSize = true;
            this.radioButtonExternallyManagedDatabase.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButtonExternallyManagedDatabase.Location = new System.Drawing.Point(50, 274);
            this.radioButtonExternallyManagedDatabase.Name = "radioButtonExternallyManagedDatabase";
            this.radioButtonExternallyManagedDatabase.Size = new System.Drawing.Size(176, 18);
            this.radioButtonExternallyManagedDatabase.TabIndex = 3;
            this.radioButtonExternallyManagedDatabase.TabStop = true;
            this.radioButtonExternallyManagedDatabase.Text = "&Use a pre-created database";
            this.radioButtonExternallyManagedDatabase.UseVisualStyleBackColor = true;
            // 
            // labelHeadline
            // 
            this.labelHeadline.Font = new System.Drawing.Font("Arial", 16F);
            this.labelHeadline.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelHeadline.Location = new System.Drawing.Point(44, 40);
            this.labelHeadline.Name = "labelHeadline";
            this.labelHeadline.Size = new System.Drawing.Size(539, 50);
            this.labelHeadline.TabIndex = 0;
            this.labelHeadline.Text = "&Database setup";
            // 
            // labelSubHeading
            // 
            this.labelSubHeading.Font = new System.Drawing.Font("Arial", 9F);
            this.labelSubHeading.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelSubHeading.Location = new System.Drawing.Point(47, 93);
            this.labelSubHeading.Name = "labelSubHeading";
            this.labelSubHeading.Size = new System.Drawing.Size(524, 46);
            this.labelSubHeading.TabIndex = 1;
            this.labelSubHeading.Text = "&Select the type of database you wish to use";
            // 
            // labelManagedDatabase
            // 
            this.labelManagedDatabase.Font = new System.Drawing.Font("Arial", 9F);
            this.labelManagedDatabase.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelManagedDatabase.Location = new System.Drawing.Point(65, 206);
            this.labelManagedDatabase.Name = "labelManagedDatabase";
            this.labelManagedDatabase.Size = new System.Drawing.Size(504, 42);
            this.labelManagedDatabase.TabIndex = 10;
            this.labelManagedDatabase.Text = "&Use this option to create or upgrade the entire database including the option to" +
    " install SQL Express.";
            // 
            // labelExternallyManagedDatabase
            // 
            this.labelExternallyManagedDatabase.Font = new System.Drawing.Font("Arial", 9F);
            this.labelExternallyManagedDatabase.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelExternallyManagedDatabase.Location = new System.Drawing.Point(65, 302);
            this.labelExternallyManagedDatabase.Name = "labelExternallyManagedDatabase";
            this.labelExternallyManagedDatabase.Size = new System.Drawing.Size(504, 42);
            this.labelExternallyManagedDatabase.TabIndex = 11;
            this.labelExternallyManagedDatabase.Text = "&Use this option when databases are pre-created by someone with administrator rig" +
    "hts on the database server. Content is only created or upgraded within existin" +
    "g databases.";
            // 
            // WizardPageDatabaseExternallyManaged
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "WizardPageDatabaseExternallyManaged";
            this.PageName = "DatabaseExternallyManagedPage";
            this.WizardPage.ResumeLayout(false);
            this.WizardPage.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion Designer Code
    }
}
