namespace VideoOS.Analytics.Events.Admin
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using VideoOS.Analytics.Events.Resources;
    using VideoOS.Analytics.Events.Settings;
    using VideoOS.Platform;
    using VideoOS.Platform.UI;

    /// <summary>
    /// The user control from the Analytics Events item type node which handles all user interaction.
    /// </summary>
    public class AnalyticsEventUserControl : UserControl
    {
        private Button _btnTest;
        private System.Windows.Forms.Label _lblName;
        private System.Windows.Forms.TextBox _tbName;
        private System.Windows.Forms.Label _lblDescr;
        private System.Windows.Forms.TextBox _tbDescription;
        private IContainer components;

        internal event EventHandler ConfigurationChangedByUser;

        /// <summary>
        /// True when the name may differ from what was last saved. New items start true, GetContent
        /// clears it, and the test dialog's ChangesSavedTask receives it.
        /// </summary>
        private bool _nameChange = false;

        /// <summary>
        /// Checks whether an item with the given name already exists.
        /// </summary>
        public delegate bool ItemNameExistsDelegate(string name);

        /// <summary>
        /// Gets or sets the name of the analytics event
        /// </summary>
        public virtual string DisplayName
        {
            // Trimmed on read, so a whitespace-only name reads as empty. The setter stores text as
            // given.
            get { return _tbName.Text.Trim(); }
            set { _tbName.Text = value; }
        }

        private string Description
        {
            get { return _tbDescription.Text; }
            set { _tbDescription.Text = value; }
        }
        private Guid Id { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public AnalyticsEventUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reports whether the contents of the dialog is complete and valid.
        /// <example>
        /// Fx. used to disable the OK button, because required user input is missing.
        /// </example>
        /// Since the result is used to update the user interface, the function should have no lasting side-effects.
        /// </summary>
        /// <returns>A boolean value indicating whether the input data are valid (true) or not (false).</returns>
        public virtual bool ValidateContent(ItemNameExistsDelegate ItemNameExists)
        {
            // Invalid input is reported by throwing, so this method only ever returns true. A name
            // of only spaces fails here because DisplayName trims.
            if (DisplayName == string.Empty)
            {
                throw new ValidateAndSaveDRARIVELException(StringResources.AnalyticsEvent_MessageEmpty);
            }

            // A null delegate skips the duplicate-name check.
            if (ItemNameExists != null && ItemNameExists(DisplayName))
            {
                throw new ValidateAndSaveDRARIVELException(StringResources.AnalyticsEvent_DuplicateMessage);
            }

            return true;
        }

        /// <summary>
        /// Clears the dialog to a 'blank' state.
        /// </summary>
        public virtual void ClearContent()
        {
            DisplayName = string.Empty;
            Description = string.Empty;

            // Clear enabled flag as we cannot edit an event without a name
            Enabled = false;
        }

        /// <summary>
        /// Supplies the dialog with the contents to be displayed and edited.
        /// </summary>
        /// <param name="analyticsEvent">The object to be edited.</param>
        /// <param name="isNew">Indicates whether the data represents a new or an existing object.</param>
        /// <param name="editRights">Indicates whether the user has edit rights or not.</param>
        public virtual void FillContent(IAnalyticsEvent analyticsEvent, bool isNew, bool editRights)
        {
            if (analyticsEvent != null)
            {
                DisplayName = analyticsEvent.Name;
                Description = analyticsEvent.Description;
                Id = analyticsEvent.Id;
                // Must follow the DisplayName assignment, whose TextChanged sets the flag through
                // OnUserChange. This line then overrides it with the new/existing state.
                _nameChange = isNew;
                // A new item cannot be tested until it has been saved once (GetContent re-enables
                // the button). Without edit rights it stays disabled.
                _btnTest.Enabled = editRights && !isNew;
                Enabled = true;
            }
            else
            {
                ClearContent();
            }
        }

        /// <summary>
        /// Retrieves the contents from the dialog after editing.
        /// </summary>
        /// <param name="analyticsEvent">The object to which the contents should be saved.</param>
        public virtual void GetContent(IAnalyticsEvent analyticsEvent)
        {
            if (analyticsEvent == null)
                throw new ArgumentNullException();

            analyticsEvent.Name = DisplayName;
            analyticsEvent.Description = Description;
            analyticsEvent.Id = Id;
            _nameChange = false;
            // Enabled after every save, regardless of the editRights passed to FillContent.
            _btnTest.Enabled = true;
        }

        #region Private methods

        private void OnUserChange(object sender, EventArgs e)
        {
            // Only name edits mark the item as changed for the test. Description edits still raise
            // ConfigurationChangedByUser.
            if (sender == _tbName)
            {
                _nameChange = true;
            }
            ConfigurationChangedByUser?.Invoke(sender, e);
        }

        #endregion

        private void _btnTest_Click(object sender, EventArgs e)
        {
            var pickerForm = new ItemPickerForm
            {
                Text = StringResources.AnalyticsEventTest_Title,
                TopLabel = StringResources.AnalyticsEventTest_SelectSourceItem,
                ShowIcon = false,
                AutoAccept = false,
            };
            var items = Configuration.Instance.GetItems(ItemHierarchy.Both);
            pickerForm.Init(items, ItemHierarchy.Both);
            var result = pickerForm.ShowDialog(this);
            if (result != DialogResult.OK)
            {
                return;
            }
            // Stays null when no settings item exists. Then only the saved-changes and
            // service-enabled checks run, and no event is sent.
            IGeneralSettings settings = null;
            var settingsItem = Configuration.Instance.GetItemConfiguration(
                Analytics.Events.AnaltyicsEventsDefinition.PluginId,
                AnalyticsEventOptionsDialogPlugin.ItemKind,
                AnalyticsEventOptionsDialogPlugin.ItemKind);
            if (settingsItem != null)
            {
                settings = new GeneralSettingsItem(settingsItem);
            }
            var dialog = new AnalyticsEventTestDialog();
            dialog.AddTask(new ChangesSavedTask(_nameChange));
            dialog.AddTask(new SettingsEnabledTask(settings));
            // The same HostAllowedTask instance is handed to SendEventTask.
            HostAllowedTask hostTask;
            if (settings != null)
            {
                hostTask = new HostAllowedTask(settings);
                dialog.AddTask(hostTask);
                dialog.AddTask(new SendEventTask(DisplayName, pickerForm.SelectedItem, settings, hostTask));
            }
            dialog.ShowDialog(this);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AnalyticsEventUserControl));
            this._btnTest = new System.Windows.Forms.Button();
            this._lblName = new System.Windows.Forms.Label();
            this._tbName = new System.Windows.Forms.TextBox();
            this._lblDescr = new System.Windows.Forms.Label();
            this._tbDescription = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // _btnTest
            // 
            resources.ApplyResources(this._btnTest, "_btnTest");
            this._btnTest.Name = "_btnTest";
            this._btnTest.UseVisualStyleBackColor = true;
            this._btnTest.Click += new System.EventHandler(this._btnTest_Click);
            // 
            // _lblName
            // 
            resources.ApplyResources(this._lblName, "_lblName");
            this._lblName.Name = "_lblName";
            // 
            // _tbName
            // 
            resources.ApplyResources(this._tbName, "_tbName");
            this._tbName.Name = "_tbName";
            this._tbName.TextChanged += new System.EventHandler(this.OnUserChange);
            // 
            // _lblDescr
            // 
            resources.ApplyResources(this._lblDescr, "_lblDescr");
            this._lblDescr.Name = "_lblDescr";
            // 
            // _tbDescription
            // 
            resources.ApplyResources(this._tbDescription, "_tbDescription");
            this._tbDescription.Name = "_tbDescription";
            this._tbDescription.TextChanged += new System.EventHandler(this.OnUserChange);
            // 
            // AnalyticsEventUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._tbDescription);
            this.Controls.Add(this._lblDescr);
            this.Controls.Add(this._tbName);
            this.Controls.Add(this._lblName);
            this.Controls.Add(this._btnTest);
            this.Name = "AnalyticsEventUserControl";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

    }
}
