/*
 * Lets the user edit the configuration report's front page, which has four title and text section
 * pairs and a logo, kept in an XML settings file in the common application data folder. The
 * constructor fills the date and signature labels and pairs the section boxes in order. Init loads
 * the settings into the controls, and Save writes them back through the settings object Init
 * loaded, so Init must come first. Text edits and logo choices set a change flag, and Save writes
 * the file only when that flag is set. LoadSettings applies the same fallbacks for callers that do
 * not show the form.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

using VideoOS.Common.Controls.Reporting;
using VideoOS.Common.Integration;

namespace VideoOS.Administration.AddIn.ConfigReports
{
    internal partial class FrontPageForm : Form
    {
        /// <summary>
        /// Each tuple is (title box, text box), and its index matches the index in the stored
        /// Sections list.
        /// </summary>
        private Collection<Tuple<TextBox, TextBox>> _sectionTextBoxes;
        private ConfigurationReportSettings _configurationReportSettings;
        /// <summary>
        /// Set by text edits and by choosing or clearing a logo file. Init and Save clear it.
        /// </summary>
        private bool _changedByUser;

        private static string ReportSettingsFilePath
        {
            get { return Path.Combine(OemResources.Instance.Manager.CommonApplicationDataFolder, "ConfigReportSettings.xml"); }
        }

        public FrontPageForm()
        {
            InitializeComponent();

            // The date is formatted with the current culture when the form is built, not when the
            // report is produced.
            lblDate.Text = string.Format(CultureInfo.CurrentCulture, ConfigReportResources.FontPageDate, DateTime.Now);
            lblSignName1.Text = ConfigReportResources.FontPageSignatureIntegrator;
            lblSignName2.Text = ConfigReportResources.FontPageSignatureCustomer;

            _sectionTextBoxes = new Collection<Tuple<TextBox, TextBox>>();
            _sectionTextBoxes.Add(new Tuple<TextBox, TextBox>(tbSection1Title, tbSection1Text));
            _sectionTextBoxes.Add(new Tuple<TextBox, TextBox>(tbSection2Title, tbSection2Text));
            _sectionTextBoxes.Add(new Tuple<TextBox, TextBox>(tbSection3Title, tbSection3Text));
            _sectionTextBoxes.Add(new Tuple<TextBox, TextBox>(tbSection4Title, tbSection4Text));
        }

        public void Init()
        {
            _configurationReportSettings = ConfigurationReportSettings.Load(ReportSettingsFilePath);
            if (_configurationReportSettings.FrontPageSettings == null)
            {
                _configurationReportSettings.FrontPageSettings = new FrontPageSettings();
            }

            //Fall back on defaults if they have been emptied, so they will always have some value.
            FrontPageSettings settings = _configurationReportSettings.FrontPageSettings;
            if (settings.Sections == null || settings.Sections.Count == 0)
            {
                settings.Sections = GetDefaultSections();
            }

            // Stops at the shorter of the two lists. With six stored sections, only the first four
            // are shown. With two, boxes 3 and 4 keep their designer text. A later Save writes
            // exactly four sections either way.
            for (int i = 0; i < settings.Sections.Count && i < _sectionTextBoxes.Count; i++)
            {
                _sectionTextBoxes[i].Item1.Text = settings.Sections[i].Title;
                _sectionTextBoxes[i].Item2.Text = settings.Sections[i].Text;
            }
            // A file path takes priority over an embedded image.
            if (!string.IsNullOrEmpty(settings.ImageLocation))
            {
                picBoxLogo.ImageLocation = settings.ImageLocation;
            }
            else
            {
                picBoxLogo.Image = settings.Image;
            }

            // Setting Text above raises TextChanged, which calls OnUserChange, so the flag is
            // reset here so that loading does not count as an edit.
            _changedByUser = false;
        }

        public void Save()
        {
            if (_changedByUser)
            {
                FrontPageSettings settings = _configurationReportSettings.FrontPageSettings;
                settings.ImageLocation = picBoxLogo.ImageLocation;
                // Replaces the stored list with all four boxes, in box order.
                settings.Sections = new Collection<FrontPageSection>();
                foreach (Tuple<TextBox, TextBox> sectionBoxes in _sectionTextBoxes)
                {
                    settings.Sections.Add(new FrontPageSection(sectionBoxes.Item1.Text, sectionBoxes.Item2.Text));
                }
                _configurationReportSettings.Save(ReportSettingsFilePath);
            }
            // Cleared even when nothing was written.
            _changedByUser = false;
        }

        internal static FrontPageSettings LoadSettings()
        {
            // Gives the same result as Init's fallbacks, but touches no controls and writes no
            // file.
            var fps = ConfigurationReportSettings.Load(ReportSettingsFilePath).FrontPageSettings;
            if (fps == null)
            {
                fps = new FrontPageSettings();
            }

            //Fall back on defaults if they have been emptied, so they will always have some value.
            if (fps.Sections == null || fps.Sections.Count == 0)
            {
                fps.Sections = GetDefaultSections();
            }
            return fps;
        }

        private static Collection<FrontPageSection> GetDefaultSections()
        {
            // Each default section has a resource title and, as its text, five CRLF line breaks.
            return new Collection<FrontPageSection>
            {
                new FrontPageSection(ConfigReportResources.FrontPageSection1, "\r\n\r\n\r\n\r\n\r\n"),
                new FrontPageSection(ConfigReportResources.FrontPageSection2, "\r\n\r\n\r\n\r\n\r\n"),
                new FrontPageSection(ConfigReportResources.FrontPageSection3, "\r\n\r\n\r\n\r\n\r\n"),
                new FrontPageSection(ConfigReportResources.FrontPageSection4, "\r\n\r\n\r\n\r\n\r\n")
            };
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnSelectImage_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.CheckFileExists = true;
            if (!String.IsNullOrEmpty(picBoxLogo.ImageLocation))
            {
                // Opens in the folder of the current logo file, if there is one.
                ofd.InitialDirectory = Path.GetDirectoryName(picBoxLogo.ImageLocation);
            }
            else
            {
                ofd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            }

            string allowedImageTypesWithPoint = "*.BMP, *.JPG, *.JPEG, *.JPE, *.JFIF, *.GIF, *.PNG, *.TIF, *.TIFF";
            string allowedImageTypesWithPointSemicolonDelimited = "*.BMP;*.JPG;*.JPEG;*.JPE;*.JFIF;*.GIF;*.PNG;*.TIF;*.TIFF";
            // The part before the bar is the label shown in the dialog, and the part after it is
            // the semicolon list the dialog filters by.
            ofd.Filter = String.Format(CultureInfo.InvariantCulture, "{0} ({1})|{2}",
                AddIn.Properties.AddInResources.ImageFiles, allowedImageTypesWithPoint, allowedImageTypesWithPointSemicolonDelimited);

            if (ofd.ShowDialog() == DialogResult.OK)
            {
                picBoxLogo.ImageLocation = ofd.FileName;
                _changedByUser = true;
            }
        }

        private void btnResetImage_Click(object sender, EventArgs e)
        {
            // Clearing a set path counts as a change, so Save stores the empty location. The
            // default logo is shown whether or not a path was set.
            if (!String.IsNullOrEmpty(picBoxLogo.ImageLocation))
            {
                picBoxLogo.ImageLocation = String.Empty;
                _changedByUser = true;
            }
            picBoxLogo.Image = OemResources.Instance.Manager.ConfigReportFrontPageLogo;
        }

        //events to detect that user changed something
        private void OnUserChange(object sender, EventArgs e)
        {
            _changedByUser = true;
        }
    }
}
