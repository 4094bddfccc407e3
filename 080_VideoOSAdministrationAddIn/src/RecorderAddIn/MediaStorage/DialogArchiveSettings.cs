/*
 * Modal dialog that either creates an archive storage under a recording storage or edits an
 * existing archive's name, path, retention time, maximum size, schedule and frame-rate reduction.
 * Before showing it, the caller sets Mode and the matching storage: RecordingStorage for Add,
 * ArchiveStorage for Edit. Load checks that, fills the controls from defaults or from the archive,
 * and records the starting retention. OK validates the input, then runs CreateArchive or
 * UpdateArchive, which copy control values onto the storage object and call the management client.
 * Any step that sets DialogResult to None keeps the dialog open, and after a successful Add,
 * ArchiveStorage holds the new archive.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.AddIn.RecorderAddIn.MediaStorage;
using VideoOS.Administration.Controls;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;

using AddInResources = VideoOS.Administration.AddIn.Properties.AddInResources;
using StaticApp = VideoOS.Administration.Client.StaticApp;

#endregion Using directives

namespace VideoOS.Administration.AddIn.RecorderAddIn.MediaStorage
{
    public class DialogArchiveSettings : HelpForm
    {
        #region Properties

        /// <summary>
        /// Chooses which storage the dialog needs. Add requires RecordingStorage and Edit requires
        /// ArchiveStorage, and Load throws if the required one is missing.
        /// </summary>
        public DialogMode Mode { get; set; }
        public RecordingStorage RecordingStorage { get; set; }
        /// <summary>
        /// Input in Edit mode. In Add mode it is also the output: it is assigned only after the new
        /// archive has been created successfully.
        /// </summary>
        public ArchiveStorage ArchiveStorage { get; set; }
        /// <summary>
        /// Only UpdateArchive reads this flag, to ask for confirmation when the retention is
        /// shortened.
        /// </summary>
        public bool ShowWarningOnReduceRetentionTime { get; set; }

        #endregion Properties

        #region Contructors

        public DialogArchiveSettings()
        {
            InitializeComponent();

            // Runs after InitializeComponent so these images replace the ones the designer code
            // loads from resources.
            logoHorizontalResizable.Logo = OemResources.Instance.Manager.WizardSmallLogo;
            logoHorizontalResizable.BackgroundImage = OemResources.Instance.Manager.WizardSmallTopBar;

            // Edit is the default, so a caller that never sets Mode must supply ArchiveStorage.
            Mode = DialogMode.Edit;
        }

        #endregion Contructors

        #region Private Fields

        /// <summary>
        /// Working copy of the schedule. Load creates it, and ScheduleButton_Click replaces it with
        /// whatever the schedule dialog returns.
        /// </summary>
        private VideoOS.Common.Integration.ScheduleData _scheduleData = null;

        /// <summary>
        /// Set only after the schedule dialog is confirmed. When it is false, create and update
        /// leave the archive's schedule untouched.
        /// </summary>
        private bool _scheduleChanged = false;
        /// <summary>
        /// Retention in minutes as shown when the dialog loaded. It is the baseline for the
        /// retention warning and for the reduce-retention confirmation.
        /// </summary>
        private int originalRetainMinutes;

        #endregion Private Fields

        #region Designer Fields

        /// <summary>
        /// Container disposed in Dispose; the remaining fields are controls built by
        /// InitializeComponent.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ComboBox retentionUnitDropDown;
        private System.Windows.Forms.Label label1;
        private Infragistics.Win.Misc.UltraButton browsePathButton;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.NumericUpDown retentionTimeUpDown;
        private System.Windows.Forms.Label maximumSizeLabel;
        private System.Windows.Forms.GroupBox archiveGroupBox;
        private System.Windows.Forms.Label retentionTimeLabel;
        private System.Windows.Forms.Label pathLabel;
        private System.Windows.Forms.Label nameLabel;
        private System.Windows.Forms.NumericUpDown maximumSizeUpDown;
        private System.Windows.Forms.TextBox pathTextBox;
        private System.Windows.Forms.TextBox nameTextBox;
        private System.Windows.Forms.Button helpButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private VideoOS.Common.Controls.LogoHorizontalResizable logoHorizontalResizable;
        private System.Windows.Forms.Label scheduleLabel;
        private System.Windows.Forms.Label reduceFramerateLabel;
        private System.Windows.Forms.CheckBox reduceframerateCheckBox;
        private System.Windows.Forms.TextBox scheduleTextBox;
        private Infragistics.Win.Misc.UltraButton scheduleButton;
        private System.Windows.Forms.NumericUpDown framerateUpDown;
        private System.Windows.Forms.Label framesPerSecondLabel;
        private System.Windows.Forms.Label mpegNoteLabel;

        #endregion Designer Fields

        #region Private Methods

        /// <summary>
        /// Checks the mode and storage preconditions, then fills the controls, so a caller error
        /// surfaces as an InvalidOperationException when the form is shown.
        /// </summary>
        private void DialogArchiveSettings_Load(object sender, EventArgs e)
        {
            if ((Mode == DialogMode.Add) && (RecordingStorage == null))
            {
                throw new InvalidOperationException("A recording storage must be set, when state of dialog mode is set to Add");
            }
            if ((Mode == DialogMode.Edit) && (ArchiveStorage == null))
            {
                throw new InvalidOperationException("An archive storage must be set, when state of dialog mode is set to Edit");
            }

            // These two items must be added before any SelectedIndex is set below and before
            // CalculateRetainMinutes casts SelectedItem.
            retentionUnitDropDown.Items.Add(new DialogRecordingStorageSettings.RetentionItem(AddInResources.RecordingSettingsDays, DialogRecordingStorageSettings.RetentionItemUnit.Days));
            retentionUnitDropDown.Items.Add(new DialogRecordingStorageSettings.RetentionItem(AddInResources.RecordingSettingsHours, DialogRecordingStorageSettings.RetentionItemUnit.Hours));

            int retainMinutes = 0;
            long maxSize = 0;

            bool reduceFramerate = false;
            double targetFramerate = 5;

            switch (Mode)
            {
                // Example: a recording storage that keeps 3 days (4320 minutes) gives max(10080,
                // 4320 + 1440) = 10080, which is 7 days. One that keeps 10 days gives 15840
                // minutes, which is 11 days.
                case DialogMode.Add:

                    // Retain minutes must be at least 1 day longer than the main storage retain minutes
                    // and the default value is 7 days
                    retainMinutes = Math.Max((int)TimeSpan.FromDays(7).TotalMinutes,
                        RecordingStorage.RetainMinutes + (int)TimeSpan.FromDays(1).TotalMinutes);
                    // Shown as 1000 in the size control, because the value is divided by 1024
                    // below.
                    maxSize = 1024000;
                    nameTextBox.Text = GetDefaultName();
                    pathTextBox.Text = string.Empty;
                    _scheduleData = VideoOS.Common.Integration.ScheduleData.FromManagementCommonSchedule(new VideoOS.Management.Common.Schedule());
                    break;

                case DialogMode.Edit:
                    nameTextBox.Text = ArchiveStorage.Name;
                    pathTextBox.Text = ArchiveStorage.Path;
                    retainMinutes = ArchiveStorage.RetainMinutes;
                    maxSize = ArchiveStorage.MaxSize;

                    reduceFramerate = ArchiveStorage.FramerateReductionEnabled;
                    targetFramerate = ArchiveStorage.TargetFramerate;
                    _scheduleData = VideoOS.Common.Integration.ScheduleData.FromManagementCommonSchedule(ArchiveStorage.ArchiveSchedule);
                    break;
            }

            // Picks the largest whole unit. 10080 minutes shows as 7 days and 180 as 3 hours. A
            // value such as 90 is truncated to 1 hour, and anything under 60 is raised to 1 hour,
            // so saving without edits can change the stored retention.
            if ((retainMinutes % 1440) == 0)
            {
                retentionTimeUpDown.Value = retainMinutes / 1440;
                retentionUnitDropDown.SelectedIndex = retentionUnitDropDown.Items.IndexOf(DialogRecordingStorageSettings.RetentionItemUnit.Days);
            }
            else if ((retainMinutes % 60) == 0)
            {
                retentionTimeUpDown.Value = retainMinutes / 60;
                retentionUnitDropDown.SelectedIndex = retentionUnitDropDown.Items.IndexOf(DialogRecordingStorageSettings.RetentionItemUnit.Hours);
            }
            else
            {
                retentionTimeUpDown.Value = Math.Max((retainMinutes / 60), 1);
                retentionUnitDropDown.SelectedIndex = retentionUnitDropDown.Items.IndexOf(DialogRecordingStorageSettings.RetentionItemUnit.Hours);
            }

            // The control's minimum is 1, so sizes below 1024 show as 1. Other sizes are divided
            // by 1024 and the remainder is dropped, so 1500 shows as 1.
            if (maxSize < 1024)
                maximumSizeUpDown.Value = 1;
            else
                maximumSizeUpDown.Value = maxSize / 1024;

            // Uses a temporary schedule control only to turn _scheduleData into readable text. It
            // is disposed right away.
            using (ScheduleControl scheduleControl = new ScheduleControl())
            {
                scheduleControl.LoadData(_scheduleData);
                scheduleTextBox.Text = scheduleControl.Description.Trim();
            }

            reduceframerateCheckBox.Checked = reduceFramerate;
            // Keeps the frame-rate field enabled only while reduction is checked, as the
            // CheckedChanged handler does later.
            framerateUpDown.Enabled = reduceframerateCheckBox.Checked;
            framerateUpDown.Value = (decimal)targetFramerate;

            // Without this license the frame-rate controls are hidden, and the form shrinks by the
            // vertical span from the reduce-frame-rate label to the note label.
            if (!StaticApp.App.FeatureManager.IsFeatureLicensed("ArchiveReducedFrameRate"))
            {
                framerateUpDown.Visible = false;
                reduceFramerateLabel.Visible = false;
                reduceframerateCheckBox.Visible = false;
                framesPerSecondLabel.Visible = false;
                mpegNoteLabel.Visible = false;
                Height -= (mpegNoteLabel.Bottom - reduceFramerateLabel.Top);
            }

            // Set last, from the value loaded or defaulted above. In Add mode it is the computed
            // default, not zero.
            originalRetainMinutes = retainMinutes;
        }

        /// <summary>
        /// Tries the resource name format with 1, 2, 3 and so on, returning the first name no
        /// sibling archive already uses, compared case-insensitively. If archives use the names for
        /// 1 and 2, it returns the name for 3. It reads RecordingStorage, so it is only called in
        /// Add mode.
        /// </summary>
        private string GetDefaultName()
        {
            for (int i = 0; i < int.MaxValue; i++)
            {
                string name = string.Format(CultureInfo.CurrentUICulture, AddInResources.DefaultArchiveNameFormat, i + 1);
                if (RecordingStorage.ArchiveStorages.Any(a => string.Equals(a.Name, name, StringComparison.OrdinalIgnoreCase)) == false)
                {
                    return name;
                }
            }

            // Reached only if every numbered name up to int.MaxValue is taken; it then falls back
            // to a GUID in the same format.
            return string.Format(CultureInfo.CurrentUICulture, AddInResources.DefaultArchiveNameFormat, Guid.NewGuid());
        }

        /// <summary>
        /// Opens a folder browser on the recording server that will hold the archive. That server
        /// is taken from the parent recording storage in Add mode and from the archive in Edit
        /// mode.
        /// </summary>
        private void BrowsePathButton_Click(object sender, EventArgs e)
        {
            using (var dialog = new DialogServerFolderBrowser(GetHelpTopic()))
            {
                RecordingServer recordingServer = null;

                switch (Mode)
                {
                    case DialogMode.Add:
                        recordingServer = RecordingStorage.RecordingServer;
                        break;

                    case DialogMode.Edit:
                        recordingServer = ArchiveStorage.RecordingServer;
                        break;
                }

                dialog.ShowNewFolderButton = true;
                dialog.SelectedPath = pathTextBox.Text.Trim();
                dialog.ServerName = recordingServer.Name;
                dialog.FileSystemLoader = new RecordingServerFileSystemLoader(recordingServer.Id);
                // The path text changes only when the browser is confirmed; cancelling keeps the
                // typed path.
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    pathTextBox.Text = dialog.SelectedPath;
                }
            }
        }

        /// <summary>
        /// Edits a copy of the schedule in a child dialog that shares this dialog's help topic. On
        /// OK it stores the result, updates the description and marks the schedule as changed for
        /// create or update.
        /// </summary>
        private void ScheduleButton_Click(object sender, EventArgs e)
        {
            using (DialogSchedule dialog = new DialogSchedule(GetHelpTopic(), AddInResources.ArchiveScheduleDialogTitle, AddInResources.ArchiveScheduleHeaderImageText))
            {
                dialog.LoadSchedule(_scheduleData);
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    scheduleTextBox.Text = dialog.ScheduleDescription;
                    _scheduleData = dialog.ReadSchedule();
                    _scheduleChanged = true;
                }
            }
        }

        /// <summary>
        /// The OK button's DialogResult is OK, so the form closes after this handler unless a step
        /// below sets DialogResult to None.
        /// </summary>
        private void OKButton_Click(object sender, EventArgs e)
        {
            if (VerifyDialogData() == false)
                return;

            // Any mode other than Add is treated as an edit of ArchiveStorage.
            switch (Mode)
            {
                case DialogMode.Add:
                    CreateArchive();
                    break;

                default:
                    UpdateArchive();
                    break;
            }
        }

        /// <summary>
        /// Rejects a blank name or path after trimming, then runs the retention warning. Each
        /// failure sets DialogResult to None so the form stays open. An invalid name or path also
        /// moves focus to the field to correct.
        /// </summary>
        private bool VerifyDialogData()
        {
            // Name

            if (string.IsNullOrEmpty(nameTextBox.Text.Trim()))
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxArchiveSettingsNameIsEmpty, this);
                nameTextBox.Focus();
                DialogResult = DialogResult.None;
                return false;
            }

            // Path

            if (string.IsNullOrEmpty(pathTextBox.Text.Trim()))
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxArchiveSettingsPathIsEmpty, this);
                pathTextBox.Focus();
                DialogResult = DialogResult.None;
                return false;
            }

            // Compares the retention loaded at start with the one now selected in the controls.
            if (ShouldProceedAfterRetentionWarning(originalRetainMinutes, CalculateRetainMinutes(), RecordingStorage, ArchiveStorage) == false)
            {
                DialogResult = DialogResult.None;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Decides whether a long retention needs the user's consent. It returns true without
        /// asking when an existing archive's retention is unchanged, or when the relevant retention
        /// is at most 7 days. Otherwise it asks, and returns true only when the user answers Yes.
        /// </summary>
        private static bool ShouldProceedAfterRetentionWarning(int originalRetentionTimeMinutes,
                                                               int newRetentionTimeMinutes,
                                                               RecordingStorage recordingStorage,
                                                               ArchiveStorage archiveStorage)
        {
            // no change on an existing archive
            if ((originalRetentionTimeMinutes == newRetentionTimeMinutes) && (archiveStorage != null))
                return true;

            // In Edit mode the caller may not set RecordingStorage, so it is taken from the
            // archive.
            if (recordingStorage == null)
            {
                recordingStorage = archiveStorage.RecordingStorage;
            }

            TimeSpan maxRetentionTime;
            // A new archive is judged by its own requested retention. Example: 10 days is 14400
            // minutes, which is more than 7 days, so the warning is shown; exactly 7 days is not.
            if (archiveStorage == null)
            {
                maxRetentionTime = TimeSpan.FromMinutes(newRetentionTimeMinutes);
            }
            else
            {
                // For an existing archive the longest stored retention among its siblings decides.
                // If that is this archive, the new value counts. Example: this archive 5 days, a
                // sibling 8 days; shortening this one to 3 days still warns, because the sibling's
                // 8 days is used.
                var maxRetentionArchive = FindMaxRetentionArchive(recordingStorage.ArchiveStorages);
                if (maxRetentionArchive.Id == archiveStorage.Id)
                {
                    maxRetentionTime = TimeSpan.FromMinutes(newRetentionTimeMinutes);
                }
                else
                {
                    maxRetentionTime = TimeSpan.FromMinutes(maxRetentionArchive.RetainMinutes);
                }
            }

            if (maxRetentionTime <= TimeSpan.FromDays(7))
            {
                return true;
            }

            return DialogRecordingStorageSettings.ShowRetentionWarning() == DialogResult.Yes;
        }

        /// <summary>
        /// Returns the archive with the largest stored RetainMinutes. On a tie it returns the first
        /// one in collection order, because the ordering is stable. It throws on a null or empty
        /// collection.
        /// </summary>
        private static ArchiveStorage FindMaxRetentionArchive(ArchiveStorageCollection archiveStorageCollection)
        {
            if (archiveStorageCollection == null)
                throw new ArgumentNullException(nameof(archiveStorageCollection));
            if (archiveStorageCollection.Any())
                return archiveStorageCollection.OrderByDescending(a => a.RetainMinutes).First();

            throw new ArgumentException("Collection must contain elements.", nameof(archiveStorageCollection));
        }

        /// <summary>
        /// Builds the new archive from the trimmed control values. Size is multiplied back by 1024,
        /// and the target frame rate is saved even while reduction is unchecked. The schedule is
        /// copied only if it was edited.
        /// </summary>
        private void CreateArchive()
        {
            ArchiveStorage newArchive = new ArchiveStorage(RecordingStorage, pathTextBox.Text.Trim(), reduceframerateCheckBox.Checked);
            newArchive.Name = nameTextBox.Text.Trim();
            newArchive.RetainMinutes = CalculateRetainMinutes();
            newArchive.MaxSize = ((long)maximumSizeUpDown.Value) * 1024;
            newArchive.TargetFramerate = (double)framerateUpDown.Value;
            if (_scheduleChanged)
                _scheduleData.ToVmoSchedule(newArchive.ArchiveSchedule);

            try
            {
                newArchive.Create();
            }
            catch (ArchiveStorageLimitException)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxArchiveStorageLimitReached, this);
                DialogResult = DialogResult.Cancel;
                return;
            }
            catch (VmoException ex)
            {
                // The application helper decides whether the exception propagates. If it does not,
                // the dialog closes with Cancel and ArchiveStorage is left unchanged.
                if (StaticApp.App.ShowExceptionCheck4Rethrow(ex))
                    throw;
                DialogResult = DialogResult.Cancel;
                return;
            }

            // Only reached after Create succeeds, so the caller can read the new archive from
            // ArchiveStorage.
            ArchiveStorage = newArchive;
        }

        /// <summary>
        /// Applies edits in a fixed order: optional confirmation for shorter retention, then a
        /// confirmed move if the path changed, then the property update, then any frame-rate
        /// reduction toggle. A declined confirmation keeps the form open, and a move failure
        /// cancels before any property is changed.
        /// </summary>
        private void UpdateArchive()
        {
            if ((ShowWarningOnReduceRetentionTime) && (CalculateRetainMinutes() < originalRetainMinutes))
            {
                if (Utils.ShowMessageYesNoButtons(Forms.DialogConfirmReduceRetentionTimeTitle, Forms.DialogConfirmReduceRetentionTimeMessage + "\n" + Forms.DoYouWantToContinue, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2, this) != DialogResult.Yes)
                {
                    DialogResult = DialogResult.None;
                    return;
                }
            }
            // Compares the trimmed path case-insensitively, so a change in letter case alone does
            // not trigger a move.
            if (String.Equals(ArchiveStorage.Path, pathTextBox.Text.Trim(), StringComparison.OrdinalIgnoreCase) == false)
            {
                if (Utils.ShowMessageYesNoButtons(Forms.DialogConfirmMoveArchiveTitle, Forms.DialogConfirmMoveArchiveMessage, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2, this) != DialogResult.Yes)
                {
                    // Declining the move restores the original path in the text box, so a second
                    // OK does not ask again about the same path.
                    pathTextBox.Text = ArchiveStorage.Path;
                    DialogResult = DialogResult.None;
                    return;
                }

                try
                {
                    ArchiveStorage.Move(pathTextBox.Text.Trim());
                }
                catch (VmoException ex)
                {
                    string message = string.Format(CultureInfo.CurrentCulture, AddInResources.MsgBoxArchiveStorageMoveFailed, ex.Message);
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, message, this);
                    DialogResult = DialogResult.Cancel;
                    return;
                }
            }
            try
            {
                // Settings are assigned locally and only sent by Update; if Update fails, the
                // outer catch calls Undo and closes with Cancel.
                ArchiveStorage.Name = nameTextBox.Text.Trim();
                ArchiveStorage.RetainMinutes = CalculateRetainMinutes();
                ArchiveStorage.MaxSize = (long)maximumSizeUpDown.Value * 1024;
                ArchiveStorage.TargetFramerate = (double)framerateUpDown.Value;
                if (_scheduleChanged)
                    _scheduleData.ToVmoSchedule(ArchiveStorage.ArchiveSchedule);

                ArchiveStorage.Update();

                // Reduction is switched by its own calls after Update, and only when the checkbox
                // differs from the archive's current state.
                if (ArchiveStorage.FramerateReductionEnabled != reduceframerateCheckBox.Checked)
                {
                    try
                    {
                        if (reduceframerateCheckBox.Checked)
                        {
                            ArchiveStorage.EnableFramerateReduction();
                        }
                        else
                        {
                            ArchiveStorage.DisableFramerateReduction();
                        }
                    }
                    catch (VmoException ex)
                    {
                        if (StaticApp.App.ShowExceptionCheck4Rethrow(ex))
                            throw;
                        // As it may not always be the case, the inability to change the disabling
                        // or enabling of Framerate reduction will not cause a CANCEL DialogResult,
                        // resulting in an action to be taken in the parenting dialog
                        DialogResult = DialogResult.OK;
                        return;
                    }
                }
            }
            catch (VmoException ex)
            {
                if (StaticApp.App.ShowExceptionCheck4Rethrow(ex))
                    throw;
                ArchiveStorage.Undo();
                DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Converts the selected unit and amount to minutes: 7 days gives 7 × 60 × 24 = 10080, and
        /// 5 hours gives 300. The control's maximum of 365000 days gives 525,600,000 minutes, which
        /// fits in an int.
        /// </summary>
        private int CalculateRetainMinutes()
        {
            switch (((DialogRecordingStorageSettings.RetentionItem)retentionUnitDropDown.SelectedItem).Unit)
            {
                case DialogRecordingStorageSettings.RetentionItemUnit.Days:
                    return (int)retentionTimeUpDown.Value * 60 * 24;

                case DialogRecordingStorageSettings.RetentionItemUnit.Hours:
                    return (int)retentionTimeUpDown.Value * 60;

                default:
                    throw new InvalidArgumentException("Unsupported retention unit");
            }
        }

        /// <summary>
        /// Turning reduction off only disables the field; its value is still saved on create or
        /// update.
        /// </summary>
        private void ReduceframerateCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            framerateUpDown.Enabled = reduceframerateCheckBox.Checked;
        }

        private void HelpButton_Click(object sender, EventArgs e)
        {
            ShowHelp();
        }

        /// <summary>
        /// Also passed to the folder browser and schedule dialogs, so their help opens this same
        /// topic.
        /// </summary>
        protected override string GetHelpTopic()
        {
            return "DialogArchiveSettings";
        }

        #endregion Private Methods

        #region Dispose

        /// <summary>
        /// Releases designer components before the base form's own cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        #endregion //Dispose

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer-built layout. It wires the Load, OK, browse, schedule, help and checkbox
        /// handlers, gives the OK and Cancel buttons their dialog results, and sets both up-down
        /// controls' minimum to 1.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DialogArchiveSettings));
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            retentionUnitDropDown = new System.Windows.Forms.ComboBox();
            label1 = new System.Windows.Forms.Label();
            browsePathButton = new Infragistics.Win.Misc.UltraButton();
            groupBox1 = new System.Windows.Forms.GroupBox();
            retentionTimeUpDown = new System.Windows.Forms.NumericUpDown();
            maximumSizeLabel = new System.Windows.Forms.Label();
            archiveGroupBox = new System.Windows.Forms.GroupBox();
            mpegNoteLabel = new System.Windows.Forms.Label();
            framesPerSecondLabel = new System.Windows.Forms.Label();
            framerateUpDown = new System.Windows.Forms.NumericUpDown();
            scheduleButton = new Infragistics.Win.Misc.UltraButton();
            scheduleTextBox = new System.Windows.Forms.TextBox();
            reduceFramerateLabel = new System.Windows.Forms.Label();
            reduceframerateCheckBox = new System.Windows.Forms.CheckBox();
            scheduleLabel = new System.Windows.Forms.Label();
            retentionTimeLabel = new System.Windows.Forms.Label();
            pathLabel = new System.Windows.Forms.Label();
            nameLabel = new System.Windows.Forms.Label();
            maximumSizeUpDown = new System.Windows.Forms.NumericUpDown();
            pathTextBox = new System.Windows.Forms.TextBox();
            nameTextBox = new System.Windows.Forms.TextBox();
            helpButton = new System.Windows.Forms.Button();
            okButton = new System.Windows.Forms.Button();
            cancelButton = new System.Windows.Forms.Button();
            logoHorizontalResizable = new VideoOS.Common.Controls.LogoHorizontalResizable();
            ((ISupportInitialize)retentionTimeUpDown).BeginInit();
            archiveGroupBox.SuspendLayout();
            ((ISupportInitialize)framerateUpDown).BeginInit();
            ((ISupportInitialize)maximumSizeUpDown).BeginInit();
            SuspendLayout();
            // 
            // retentionUnitDropDown
            // 
            retentionUnitDropDown.DropDownStyle = ComboBoxStyle.DropDownList;
            retentionUnitDropDown.FormattingEnabled = true;
            resources.ApplyResources(retentionUnitDropDown, "retentionUnitDropDown");
            retentionUnitDropDown.Name = "retentionUnitDropDown";
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // browsePathButton
            // 
            resources.ApplyResources(browsePathButton, "browsePathButton");
            appearance2.Image = Properties.Resources.folder_open;
            appearance2.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance2.ImageVAlign = Infragistics.Win.VAlign.Middle;
            resources.ApplyResources(appearance2.FontData, "appearance2.FontData");
            resources.ApplyResources(appearance2, "appearance2");
            appearance2.ForceApplyResources = "FontData|";
            browsePathButton.Appearance = appearance2;
            browsePathButton.Name = "browsePathButton";
            browsePathButton.Click += new EventHandler(BrowsePathButton_Click);
            // 
            // groupBox1
            // 
            resources.ApplyResources(groupBox1, "groupBox1");
            groupBox1.Name = "groupBox1";
            groupBox1.TabStop = false;
            // 
            // retentionTimeUpDown
            // 
            resources.ApplyResources(retentionTimeUpDown, "retentionTimeUpDown");
            retentionTimeUpDown.Maximum = new decimal(new int[] { 365000, 0, 0, 0 });
            retentionTimeUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            retentionTimeUpDown.Name = "retentionTimeUpDown";
            retentionTimeUpDown.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // maximumSizeLabel
            // 
            resources.ApplyResources(maximumSizeLabel, "maximumSizeLabel");
            maximumSizeLabel.Name = "maximumSizeLabel";
            // 
            // archiveGroupBox
            // 
            resources.ApplyResources(archiveGroupBox, "archiveGroupBox");
            archiveGroupBox.Controls.Add(mpegNoteLabel);
            archiveGroupBox.Controls.Add(framesPerSecondLabel);
            archiveGroupBox.Controls.Add(framerateUpDown);
            archiveGroupBox.Controls.Add(scheduleButton);
            archiveGroupBox.Controls.Add(scheduleTextBox);
            archiveGroupBox.Controls.Add(reduceFramerateLabel);
            archiveGroupBox.Controls.Add(reduceframerateCheckBox);
            archiveGroupBox.Controls.Add(scheduleLabel);
            archiveGroupBox.Controls.Add(retentionUnitDropDown);
            archiveGroupBox.Controls.Add(label1);
            archiveGroupBox.Controls.Add(browsePathButton);
            archiveGroupBox.Controls.Add(retentionTimeUpDown);
            archiveGroupBox.Controls.Add(maximumSizeLabel);
            archiveGroupBox.Controls.Add(retentionTimeLabel);
            archiveGroupBox.Controls.Add(pathLabel);
            archiveGroupBox.Controls.Add(nameLabel);
            archiveGroupBox.Controls.Add(maximumSizeUpDown);
            archiveGroupBox.Controls.Add(pathTextBox);
            archiveGroupBox.Controls.Add(nameTextBox);
            archiveGroupBox.Name = "archiveGroupBox";
            archiveGroupBox.TabStop = false;
            // 
            // mpegNoteLabel
            // 
            resources.ApplyResources(mpegNoteLabel, "mpegNoteLabel");
            mpegNoteLabel.Name = "mpegNoteLabel";
            // 
            // framesPerSecondLabel
            // 
            resources.ApplyResources(framesPerSecondLabel, "framesPerSecondLabel");
            framesPerSecondLabel.Name = "framesPerSecondLabel";
            // 
            // framerateUpDown
            // 
            framerateUpDown.DecimalPlaces = 5;
            framerateUpDown.Increment = new decimal(new int[] { 1, 0, 0, 327680 });
            resources.ApplyResources(framerateUpDown, "framerateUpDown");
            framerateUpDown.Minimum = new decimal(new int[] { 28, 0, 0, 327680 });
            framerateUpDown.Name = "framerateUpDown";
            framerateUpDown.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // scheduleButton
            // 
            resources.ApplyResources(scheduleButton, "scheduleButton");
            appearance1.Image = Properties.Resources.Clock_16_n_i8;
            appearance1.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance1.ImageVAlign = Infragistics.Win.VAlign.Middle;
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            resources.ApplyResources(appearance1, "appearance1");
            appearance1.ForceApplyResources = "FontData|";
            scheduleButton.Appearance = appearance1;
            scheduleButton.Name = "scheduleButton";
            scheduleButton.Click += new EventHandler(ScheduleButton_Click);
            // 
            // scheduleTextBox
            // 
            resources.ApplyResources(scheduleTextBox, "scheduleTextBox");
            scheduleTextBox.Name = "scheduleTextBox";
            scheduleTextBox.ReadOnly = true;
            scheduleTextBox.TabStop = false;
            // 
            // reduceFramerateLabel
            // 
            resources.ApplyResources(reduceFramerateLabel, "reduceFramerateLabel");
            reduceFramerateLabel.Name = "reduceFramerateLabel";
            // 
            // reduceframerateCheckBox
            // 
            resources.ApplyResources(reduceframerateCheckBox, "reduceframerateCheckBox");
            reduceframerateCheckBox.Name = "reduceframerateCheckBox";
            reduceframerateCheckBox.UseVisualStyleBackColor = true;
            reduceframerateCheckBox.CheckedChanged += new EventHandler(ReduceframerateCheckBox_CheckedChanged);
            // 
            // scheduleLabel
            // 
            resources.ApplyResources(scheduleLabel, "scheduleLabel");
            scheduleLabel.Name = "scheduleLabel";
            // 
            // retentionTimeLabel
            // 
            resources.ApplyResources(retentionTimeLabel, "retentionTimeLabel");
            retentionTimeLabel.Name = "retentionTimeLabel";
            // 
            // pathLabel
            // 
            resources.ApplyResources(pathLabel, "pathLabel");
            pathLabel.Name = "pathLabel";
            // 
            // nameLabel
            // 
            resources.ApplyResources(nameLabel, "nameLabel");
            nameLabel.Name = "nameLabel";
            // 
            // maximumSizeUpDown
            // 
            resources.ApplyResources(maximumSizeUpDown, "maximumSizeUpDown");
            maximumSizeUpDown.Maximum = new decimal(new int[] { 1073741824, 0, 0, 0 });
            maximumSizeUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            maximumSizeUpDown.Name = "maximumSizeUpDown";
            maximumSizeUpDown.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // pathTextBox
            // 
            resources.ApplyResources(pathTextBox, "pathTextBox");
            pathTextBox.Name = "pathTextBox";
            // 
            // nameTextBox
            // 
            resources.ApplyResources(nameTextBox, "nameTextBox");
            nameTextBox.Name = "nameTextBox";
            // 
            // helpButton
            // 
            resources.ApplyResources(helpButton, "helpButton");
            helpButton.Name = "helpButton";
            helpButton.UseVisualStyleBackColor = true;
            helpButton.Click += new EventHandler(HelpButton_Click);
            // 
            // okButton
            // 
            resources.ApplyResources(okButton, "okButton");
            okButton.DialogResult = DialogResult.OK;
            okButton.Name = "okButton";
            okButton.UseVisualStyleBackColor = true;
            okButton.Click += new EventHandler(OKButton_Click);
            // 
            // cancelButton
            // 
            resources.ApplyResources(cancelButton, "cancelButton");
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Name = "cancelButton";
            cancelButton.UseVisualStyleBackColor = true;
            // 
            // logoHorizontalResizable
            // 
            resources.ApplyResources(logoHorizontalResizable, "logoHorizontalResizable");
            logoHorizontalResizable.BackgroundImage = (Image)resources.GetObject("logoHorizontalResizable.BackgroundImage");
            logoHorizontalResizable.Logo = (Image)resources.GetObject("logoHorizontalResizable.Logo");
            logoHorizontalResizable.Name = "logoHorizontalResizable";
            // 
            // DialogArchiveSettings
            // 
            AcceptButton = okButton;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = cancelButton;
            Controls.Add(groupBox1);
            Controls.Add(helpButton);
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            Controls.Add(logoHorizontalResizable);
            Controls.Add(archiveGroupBox);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DialogArchiveSettings";
            ShowIcon = false;
            ShowInTaskbar = false;
            Load += new EventHandler(DialogArchiveSettings_Load);
            ((ISupportInitialize)retentionTimeUpDown).EndInit();
            archiveGroupBox.ResumeLayout(false);
            archiveGroupBox.PerformLayout();
            ((ISupportInitialize)framerateUpDown).EndInit();
            ((ISupportInitialize)maximumSizeUpDown).EndInit();
            ResumeLayout(false);
        }

        #endregion Windows Form Designer generated code
    }
}
