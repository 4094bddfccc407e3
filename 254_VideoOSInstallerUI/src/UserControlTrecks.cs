/*
 * Builds the installation-type page as a grid with one row per configured flow treck: a button in
 * the 36% left column and a description label in the 64% right column. Texts come from a
 * description file chosen by language. For a two-treck setup with no such file, resource texts are
 * used instead. DrawLayout performs the whole build and sets IsPopulated. IsControlEnabled
 * disables trecks that installer parameters rule out during an upgrade. A button click raises
 * ButtonClicked with the treck id stored in the button's Tag.
 */
namespace VideoOS.Installer.UI
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;

    using VideoOS.Installer.Configuration;
    using VideoOS.Installer.Configuration.TreckDescriptions;
    using VideoOS.Installer.Manager;


    public partial class UserControlTrecks : UserControl
    {
        /// <summary>
        /// These match the designer's column percentages and size the buttons and labels to fit
        /// their columns.
        /// </summary>
        private const int _widthPerc1 = 36;
        private const int _widthPerc2 = 64;
        /// <summary>
        /// A lower bound on the row count used for button height, so with few trecks buttons stay
        /// as short as they would be with five rows.
        /// </summary>
        private const int _numbRowsOptimal = 5;

        private Descriptions _descriptions;

        private bool _isPopulated;

        public bool IsPopulated => this._isPopulated;

        public UserControlTrecks()
        {
            this.InitializeComponent();
        }

        internal event EventHandlers.TreckChangedEventHandler ButtonClicked;

        public void DrawLayout()
        {
            var advancePageSettings = InstallerManager.Instance.InstallerConfig.InstallerSettings.FlowSettings20.AdvancePageSettings;

            // LoadDescription leaves _descriptions either loaded from a file or null.
            this.LoadDescription();
            // The built-in fallback covers exactly two trecks: the first gets the typical texts
            // and the second the custom texts. Their ids are copied from the trecks' DescriptionId
            // so the Where lookups below match them. GroupInstaller selects the group or computer
            // wording, and the typical text is formatted with the product name.
            if (this._descriptions == null && advancePageSettings.FlowTrecks.Length == 2)
            {
                // if 2-trand-setup and no treck descriptions file was found
                // then try to load embedded resources.
                var productName = VersionFormat.GenerateProductNameWithVersion();
                this._descriptions = new Descriptions();
                this._descriptions.Language = InstallerManager.Instance.Language;
                this._descriptions.TreckDescriptions = new[]
                    {
                        new TreckDescriptionType
                        {
                            ButtonName = Properties.Resources.InstallationType_ButtonInstallTypical,
                            SideText = InstallerManager.Instance.InstallerConfig.InstallerInfo.GroupInstaller ? string.Format(Properties.Resources.InstallationType_LabelInstallTypicalGroupDescription, productName) : string.Format(Properties.Resources.InstallationType_LabelInstallTypicalCompDescription, productName),
                            Id = advancePageSettings.FlowTrecks[0].DescriptionId,
                        },
                        new TreckDescriptionType
                        {
                            ButtonName = Properties.Resources.InstallationType_ButtonInstallCustom,
                            SideText = InstallerManager.Instance.InstallerConfig.InstallerInfo.GroupInstaller ? Properties.Resources.InstallationType_LabelInstallCustomGroupDescription : Properties.Resources.InstallationType_LabelInstallCustomCompDescription,
                            Id = advancePageSettings.FlowTrecks[1].DescriptionId,
                        }
                    };
            }

            this.SuspendLayout();

            // Clearing first lets a second call rebuild the grid rather than append to it.
            this.tableLayoutPanelTrecks.Controls.Clear();
            var index = 0;
            // For example, 2 trecks give 5 rows for button sizing, and 7 trecks give 7.
            var numRows = advancePageSettings.FlowTrecks.Length < _numbRowsOptimal ? _numbRowsOptimal : advancePageSettings.FlowTrecks.Length;
            if (advancePageSettings.FlowTrecks != null)
            {
                foreach (var treck in advancePageSettings.FlowTrecks)
                {
                    // The label gets the description whose Id equals the treck's DescriptionId;
                    // its height divides by the real treck count, while the button divides by
                    // numRows.
                    var label = this.CreateLabel(this._descriptions != null ? this._descriptions.TreckDescriptions.Where(i => i.Id == treck.DescriptionId) : null, index, advancePageSettings.FlowTrecks.Length);
                    var isEnabled = IsControlEnabled(treck);
                    label.Enabled = isEnabled;
                    var button = this.CreateButton(this._descriptions != null ? this._descriptions.TreckDescriptions.Where(i => i.Id == treck.DescriptionId) : null, index, numRows, treck.Id);
                    // A disabled button also drops the visual-style back color, which makes it
                    // look different from enabled ones.
                    button.UseVisualStyleBackColor = isEnabled;
                    button.Enabled = isEnabled;
                    this.tableLayoutPanelTrecks.Controls.Add(button, /*column*/ 0, /*row*/ index);
                    this.tableLayoutPanelTrecks.Controls.Add(label, /*column*/ 1, /*row*/ index);
                    ++index;
                }

                // Every row is fixed to the control height divided by the treck count, using
                // integer division; 334 pixels with 2 trecks gives 167-pixel rows.
                foreach (RowStyle style in this.tableLayoutPanelTrecks.RowStyles)
                {
                    style.SizeType = SizeType.Absolute;
                    style.Height = this.Height / advancePageSettings.FlowTrecks.Length;
                }
            }

            // The flag is set even when FlowTrecks is null and no rows were built.
            this._isPopulated = true;
            this.ResumeLayout();
        }

        /// <summary>
        /// Outside an upgrade (IS_UPGRADE not exactly "true") every treck is enabled. During an
        /// upgrade with TRECK_ID present, the treck decides from that id. With TRECK_ID absent in
        /// quiet mode, "Typical" is assumed. With TRECK_ID absent otherwise, the treck is enabled.
        /// Parameter values are compared case-sensitively.
        /// </summary>
        private static bool IsControlEnabled(TreckType treck)
        {
            bool isControlEnabled = true;

            const string IS_UPGRADE = "IS_UPGRADE";
            if (InstallerManager.Instance.Parameters.ContainsKey(IS_UPGRADE) && InstallerManager.Instance.Parameters[IS_UPGRADE] == "true")
            {
                var previousTrecksId = string.Empty;
                if (!InstallerManager.Instance.Parameters.TryGetValue("TRECK_ID", out previousTrecksId) && InstallerManager.Instance.Parameters.ContainsKey("QUIET-MODE") && InstallerManager.Instance.Parameters["QUIET-MODE"] == "true")
                {
                    previousTrecksId = "Typical";
                }
                else
                {
                    if (!InstallerManager.Instance.Parameters.ContainsKey("TRECK_ID"))
                    {
                        return true;
                    }
                }

                return treck.DoesAllowUpgradeFrom(previousTrecksId);
            }

            return isControlEnabled;
        }

        /// <summary>
        /// Tries three places in order and stops at the first that loads: the current-language
        /// folder under the current directory, then the en-US folder (skipped when the language is
        /// already en-US), then the current directory itself. Any exception moves on to the next
        /// place, and failure everywhere leaves null.
        /// </summary>
        private void LoadDescription()
        {
            // try language specific description
            try
            {
                this._descriptions = InstallerConfigManager.LoadTreckDescriptions(Path.Combine(InstallerManager.Instance.CurrentDirectory, InstallerManager.Instance.Language));
                return;
            }
            catch (Exception)
            {
                this._descriptions = null;
            }

            // if nothing found - try default English
            if (InstallerManager.Instance.Language != "en-US")
            {
                try
                {
                    this._descriptions = InstallerConfigManager.LoadTreckDescriptions(Path.Combine(InstallerManager.Instance.CurrentDirectory, "en-US"));
                    return;
                }
                catch (Exception)
                {
                    this._descriptions = null;
                }
            }

            // if nothing found - use default
            try
            {
                this._descriptions = InstallerConfigManager.LoadTreckDescriptions(InstallerManager.Instance.CurrentDirectory);
            }
            catch (Exception)
            {
                this._descriptions = null;
            }
        }

        private Button CreateButton(IEnumerable<TreckDescriptionType> descrs, int index, int numb, string id)
        {
            // With the designer size 540x334 and numb 5: width 540 * 36 / 100 - 30 = 164 and
            // height 334 / 5 - 25 = 41.
            var width = (this.Width * _widthPerc1 / 100) - 30;
            var height = (this.Height / numb) - 25;

            var _buttonTemplate = new Button();

            _buttonTemplate.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            _buttonTemplate.Click += this._buttonTemplate_Click;
            _buttonTemplate.TextAlign = ContentAlignment.MiddleCenter;
            _buttonTemplate.Size = new Size(width, height);
            _buttonTemplate.Font = new Font("Tahoma", 11F);
            _buttonTemplate.FlatStyle = FlatStyle.System;
            _buttonTemplate.UseVisualStyleBackColor = true;
            _buttonTemplate.Name = string.Format(CultureInfo.InvariantCulture, "{0}{1}", "buttonTemplate", index);
            // Single throws if two descriptions share the id; with no match the button gets no
            // text and no Tag, so its click reports a null treck id.
            if (descrs != null && descrs.Count() > 0)
            {
                var d = descrs.Single();
                _buttonTemplate.Text = d.ButtonName;
                _buttonTemplate.Tag = id;
            }

            return _buttonTemplate;
        }

        private Label CreateLabel(IEnumerable<TreckDescriptionType> descrs, int index, int numb)
        {
            // With 540x334 and two trecks: width 540 * 64 / 100 - 20 = 325 and height 334 / 2 =
            // 167.
            var width = (this.Width * _widthPerc2 / 100) - 20;
            var height = this.Height / numb;

            var labelTemplate = new Label();

            labelTemplate.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            labelTemplate.TextAlign = ContentAlignment.TopLeft;
            labelTemplate.Size = new Size(width, height);
            labelTemplate.Font = new Font("Arial", 9F);
            labelTemplate.Name = string.Format(CultureInfo.InvariantCulture, "{0}{1}", "LabelTemplate", index);
            // Turning off mnemonics shows any '&' in the description text literally.
            labelTemplate.UseMnemonic = false;
            if (descrs != null && descrs.Count() > 0)
            {
                var d = descrs.Single();
                labelTemplate.Text = d.SideText;
            }

            return labelTemplate;
        }

        private void _buttonTemplate_Click(object sender, EventArgs e)
        {
            var b = sender as Button;

            if (this.ButtonClicked != null)
            {
                // The event argument carries the button's Tag, which holds the treck id, or null
                // when none was set.
                this.ButtonClicked(this, new TreckChangedEventArgs(b.Tag as string));
            }
        }
    }
}
