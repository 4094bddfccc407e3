/*
 * Lets the user choose the font, page size and margins for configuration reports and stores them
 * in an XML file under the common application data folder. The constructor fills the three combo
 * boxes once. Init must then run before the form is shown: it loads the settings object that the
 * selection handlers write into, selects the matching items and clears the change flag. Save
 * writes the file only if a handler ran after Init or the last Save. LoadSettings reads the same
 * file on its own and supplies defaults when no page settings are stored.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.Common.Controls.Reporting;
using VideoOS.Common.Integration;

namespace VideoOS.Administration.AddIn.ConfigReports
{
    /// <summary>
    /// Form for setting report page settings
    /// </summary>
    public class ReportSettingsForm:Form
    {
        /// <summary>
        /// Pairs a display name with a typed tag; the combo boxes show ToString, so the user sees
        /// the name.
        /// </summary>
        private class ComboBoxItem<T>
        {
            public string Name { get; private set; }

            public T Tag { get; private set; }

            public ComboBoxItem(string name, T tag)
            {
                Name = name;
                Tag = tag;
            }

            public override string ToString()
            {
                return Name;
            }

        }

        /// <summary>
        /// Holds null until Init runs. The selection handlers dereference it, so a selection change
        /// before Init would throw a NullReferenceException.
        /// </summary>
        private ConfigurationReportSettings _configurationReportSettings;

        private static string ReportSettingsFilePath { get { return System.IO.Path.Combine(OemResources.Instance.Manager.CommonApplicationDataFolder, "ConfigReportSettings.xml"); } }

        /// <summary>
        /// Set by each selection handler and cleared at the end of Init and Save, so the selections
        /// that Init makes are not counted as user changes.
        /// </summary>
        private bool _changedByUser = false;

        private System.ComponentModel.IContainer components = null;
        private Button btnCancel;
        private Button btnOk;
        private Label lblFont;
        private ComboBox cbFont;
        private Label lblPageSize;
        private ComboBox cbPageSize;
        private Label lblMargins;
        private ComboBox cbMargin;

        /// <summary>
        /// Creates a new instance of a ReportSettingsForm.
        /// </summary>
        public ReportSettingsForm()
        {
            InitializeComponent();

            // Fonts are listed in a fixed order: the standard enum families tagged StandardFont,
            // then the installed system families, then the CJK enum families.
            foreach (StandardFontFamily family in Enum.GetValues(typeof(StandardFontFamily)))
                cbFont.Items.Add(new ComboBoxItem<FontType>(family.ToString(), FontType.StandardFont));

            foreach (FontFamily family in FontFamily.Families)
            {
                // A system family is offered only if it supports all eight combinations of bold,
                // italic and underline, counting regular as the empty combination.
                if(family.IsStyleAvailable(FontStyle.Regular) &&
                   family.IsStyleAvailable(FontStyle.Bold) &&
                   family.IsStyleAvailable(FontStyle.Italic) &&
                   family.IsStyleAvailable(FontStyle.Underline) &&
                   family.IsStyleAvailable(FontStyle.Bold | FontStyle.Italic) &&
                   family.IsStyleAvailable(FontStyle.Bold | FontStyle.Underline) &&
                   family.IsStyleAvailable(FontStyle.Italic | FontStyle.Underline) &&
                   family.IsStyleAvailable(FontStyle.Bold | FontStyle.Italic | FontStyle.Underline))
                    cbFont.Items.Add(new ComboBoxItem<FontType>(family.Name, FontType.SystemFont));
            }

            foreach (CjkFontFamily family in Enum.GetValues(typeof(CjkFontFamily)))
                cbFont.Items.Add(new ComboBoxItem<FontType>(family.ToString(), FontType.CjkFont));

            cbPageSize.Items.Add(new ComboBoxItem<PageSize>(ConfigReportResources.ReportSettingsPageSizeA4, PageSize.A4));
            cbPageSize.Items.Add(new ComboBoxItem<PageSize>(ConfigReportResources.ReportSettingsPageSizeLetter, PageSize.Letter));
            cbPageSize.Items.Add(new ComboBoxItem<PageSize>(ConfigReportResources.ReportSettingsPageSizeLegal, PageSize.Legal));

            cbMargin.Items.Add(new ComboBoxItem<MarginSize>(ConfigReportResources.ReportSettingsMarginsNarrow, MarginSize.Narrow));
            cbMargin.Items.Add(new ComboBoxItem<MarginSize>(ConfigReportResources.ReportSettingsMarginsNormal, MarginSize.Normal));
            cbMargin.Items.Add(new ComboBoxItem<MarginSize>(ConfigReportResources.ReportSettingsMarginsWide, MarginSize.Wide));
        }

        /// <summary>
        /// Initialize right values in controls
        /// </summary>
        public void Init()
        {
            _configurationReportSettings = ConfigurationReportSettings.Load(ReportSettingsFilePath);
            // If the stored settings have no PageSettings, defaults are put in place so the
            // handlers always have an object to write into.
            if(_configurationReportSettings.PageSettings == null)
                _configurationReportSettings.PageSettings = GetDefaltPageSettings();
            var ps = _configurationReportSettings.PageSettings;

            foreach (ComboBoxItem<FontType> cbItem in cbFont.Items)
            {
                // The match needs both the tag and the name, so a name listed under more than one
                // FontType selects the right entry. If nothing matches, the selection stays as it
                // was.
                if (ps.FontType == cbItem.Tag && ps.FontFamily == cbItem.Name)
                {
                    cbFont.SelectedItem = cbItem;
                    break;
                }
                
            }

            foreach (ComboBoxItem<PageSize> cbItem in cbPageSize.Items)
            {
                if (ps.PageSize == cbItem.Tag)
                {
                    cbPageSize.SelectedItem = cbItem;
                    break;
                }
                
            }

            foreach (ComboBoxItem<MarginSize> cbItem in cbMargin.Items)
            {
                if (ps.MarginSize == cbItem.Tag)
                {
                    cbMargin.SelectedItem = cbItem;
                    break;
                }
            }
            
            // Setting SelectedItem above fires the handlers, which raise the flag; clearing it
            // here stops Save from writing merely because the form was initialized.
            _changedByUser = false;
        }

        /// <summary>
        /// Save changes in setting file
        /// </summary>
        public void Save()
        {
            // If the user changed nothing, the file write is skipped.
            if (_changedByUser)
                _configurationReportSettings.Save(ReportSettingsFilePath);
            _changedByUser = false;
        }

        /// <summary>
        /// Reads the file again on each call, so it returns the last saved settings, not the
        /// unsaved choices in an open form.
        /// </summary>
        internal static PageSettings LoadSettings()
        {
            var crs = ConfigurationReportSettings.Load(ReportSettingsFilePath);
            if (crs.PageSettings == null)
                crs.PageSettings = GetDefaltPageSettings();
            return crs.PageSettings;
        }

        /// <summary>
        /// The defaults are A4 pages, normal margins and the standard Helvetica font.
        /// </summary>
        private static PageSettings GetDefaltPageSettings()
        {
            return new PageSettings
            {
                PageSize = PageSize.A4,
                MarginSize = MarginSize.Normal,
                FontType = FontType.StandardFont,
                FontFamily = StandardFontFamily.Helvetica.ToString()
            };
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Setting OK before Close lets the caller tell OK apart from the cancel button, which
            // returns Cancel through its own DialogResult.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void cbFont_SelectedIndexChanged(object sender, EventArgs e)
        {
            var item = cbFont.SelectedItem as ComboBoxItem<FontType>;
            if (item != null)
            {
                _configurationReportSettings.PageSettings.FontFamily = item.Name;
                _configurationReportSettings.PageSettings.FontType = item.Tag;
                _changedByUser = true;
            }
            else
                cbFont.SelectedIndex--;
        }

        private void cbPageSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            var item = (ComboBoxItem<PageSize>)cbPageSize.SelectedItem;
            // Each change goes straight into the loaded settings object; nothing reaches the disk
            // until Save is called.
            _configurationReportSettings.PageSettings.PageSize = item.Tag;
            _changedByUser = true;
        }

        private void cbMargin_SelectedIndexChanged(object sender, EventArgs e)
        {
            var item = (ComboBoxItem<MarginSize>)cbMargin.SelectedItem;
            _configurationReportSettings.PageSettings.MarginSize = item.Tag;
            _changedByUser = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The text and layout come from the form's resources. AcceptButton and CancelButton make
        /// Enter and Escape act as OK and Cancel.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportSettingsForm));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.lblFont = new System.Windows.Forms.Label();
            this.cbFont = new System.Windows.Forms.ComboBox();
            this.lblPageSize = new System.Windows.Forms.Label();
            this.cbPageSize = new System.Windows.Forms.ComboBox();
            this.lblMargins = new System.Windows.Forms.Label();
            this.cbMargin = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // lblFont
            // 
            resources.ApplyResources(this.lblFont, "lblFont");
            this.lblFont.Name = "lblFont";
            // 
            // cbFont
            // 
            resources.ApplyResources(this.cbFont, "cbFont");
            this.cbFont.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFont.FormattingEnabled = true;
            this.cbFont.Name = "cbFont";
            this.cbFont.SelectedIndexChanged += new System.EventHandler(this.cbFont_SelectedIndexChanged);
            // 
            // lblPageSize
            // 
            resources.ApplyResources(this.lblPageSize, "lblPageSize");
            this.lblPageSize.Name = "lblPageSize";
            // 
            // cbPageSize
            // 
            resources.ApplyResources(this.cbPageSize, "cbPageSize");
            this.cbPageSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPageSize.FormattingEnabled = true;
            this.cbPageSize.Name = "cbPageSize";
            this.cbPageSize.SelectedIndexChanged += new System.EventHandler(this.cbPageSize_SelectedIndexChanged);
            // 
            // lblMargins
            // 
            resources.ApplyResources(this.lblMargins, "lblMargins");
            this.lblMargins.Name = "lblMargins";
            // 
            // cbMargin
            // 
            resources.ApplyResources(this.cbMargin, "cbMargin");
            this.cbMargin.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMargin.FormattingEnabled = true;
            this.cbMargin.Name = "cbMargin";
            this.cbMargin.SelectedIndexChanged += new System.EventHandler(this.cbMargin_SelectedIndexChanged);
            // 
            // ReportSettingsForm
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.cbMargin);
            this.Controls.Add(this.lblMargins);
            this.Controls.Add(this.cbPageSize);
            this.Controls.Add(this.lblPageSize);
            this.Controls.Add(this.cbFont);
            this.Controls.Add(this.lblFont);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ReportSettingsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
