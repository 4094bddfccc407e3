/*
 * Shows the mobile server's co-branding settings in an admin panel. FillContent first blanks the
 * controls through InitDefaultValues and ClearContent. It then copies the logo URL, the server
 * name and three logo images from the CoBrandingManager singleton. The enabled checkbox is ticked
 * only when that manager reports every field set. The URL and name boxes are read-only, and the
 * test button checks the stored URL's scheme before opening it.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using VideoOS.Mobile.Administrator.Admin.Mobile.Common;
using VideoOS.Mobile.Oem;
using VideoOS.Platform;

namespace VideoOS.Mobile.Administrator.Admin.Mobile
{
    /// <summary>
    /// BrandingUserControl
    /// </summary>
    public class BrandingUserControl : BasePanelControl, IUserControl, IBaseUserControl, VideoOS.Mobile.Administrator.Common.Interfaces.IDefaultValues
    {
        /// <summary>
        /// Event
        /// </summary>
        public event EventHandler ConfigurationChangedByUser;

        /// <summary>
        /// Constructor
        /// </summary>
        public BrandingUserControl()
        {
            // Creates and lays out every child control; it must run before FillContent or
            // ClearContent touch any of them.
            InitializeComponent();
        }

        #region PanelControl members

        /// <summary>
        /// FillContent
        /// </summary>
        /// <param name="item"></param>
        public void FillContent(Item item)
        {
            // Any exception is logged and swallowed, so the panel stays usable; a throw partway
            // through leaves earlier fields filled and the later ones as ClearContent left them.
            try
            {
                // Clearing first keeps images and URL from a previously shown item from lingering
                // when a later read from the manager throws.
                InitDefaultValues();
                // The checkbox is derived from the manager's completeness check rather than from a
                // stored flag, so a partly filled branding setup shows as not enabled.
                checkBoxEnabled.Checked = CoBrandingManager.Instance.CheckAllFieldsAreSet();
                textBoxUrl.Text = CoBrandingManager.Instance.LogoUrl;
                textBoxDescription.Text = CoBrandingManager.Instance.ServerName;
                pictureBoxLogoLarge.Image = CoBrandingManager.Instance.LogoLargeImage;
                pictureBoxLogoSmall.Image = CoBrandingManager.Instance.LogoSmallImage;
                pictureBoxLogoWeb.Image = CoBrandingManager.Instance.LogoWebImage;
            }
            catch (Exception fillContentException)
            {
                MobileDefinition.Log.Exception(fillContentException);
            }
        }

        /// <summary>
        /// UpdateItem
        /// </summary>
        /// <param name="item"></param>
        public void UpdateItem(Item item)
        {
        }

        /// <summary>
        /// ClearContent
        /// </summary>
        public void ClearContent()
        {
            pictureBoxLogoSmall.Image = null;
            pictureBoxLogoLarge.Image = null;
            pictureBoxLogoWeb.Image = null;

            textBoxUrl.Text = "";
            checkBoxEnabled.Checked = false;
        }

        /// <summary>
        /// InitDefaultValues
        /// </summary>
        public void InitDefaultValues()
        {
            ClearContent();
        }

        /// <summary>
        /// ServerParams
        /// </summary>
        public IServerParams ServerParams { get; set; }

        /// <summary>
        /// ParentUserControl
        /// </summary>
        public VideoOS.Mobile.Administrator.Common.Interfaces.IParentUserControl ParentUserControl { get; set; }

        /// <summary>
        /// OnActivated
        /// </summary>
        public void OnActivated()
        {
        }

        /// <summary>
        /// OnDeactivated
        /// </summary>
        public void OnDeactivated()
        {
        }

        /// <summary>
        /// Deinit
        /// </summary>
        public void Deinit()
        {
        }

        /// <summary>
        /// ValidateData
        /// </summary>
        /// <returns>bool</returns>
        public bool ValidateData()
        {
            // ValidateChildren raises Validating on each child control that can validate and
            // returns false if any handler cancels, so with no handlers attached this returns
            // true.
            return ValidateChildren();
        }

        #endregion

        #region Private Methods

        #region Control EventManagers

        private void PictureBoxLogoSmallClick(object sender, EventArgs e)
        { }

        private void PictureBoxLogoLargeClick(object sender, EventArgs e)
        { }

        private void PictureBoxLogoWebClick(object sender, EventArgs e)
        { }

        private void TextBoxUrlTextChanged(object sender, EventArgs e)
        { }

        private void ButtonTestUrlClick(object sender, EventArgs e)
        {
            // The Uri constructor throws for empty or relative text, such as a host name with no
            // scheme. The catch below shows the same not-correct message, so parse failures and
            // rejected schemes look identical to the user.
            try
            {
                //test for correct url format
                Uri uri = new Uri(textBoxUrl.Text);
                // A well-formed URI with another scheme, such as ftp or file, parses but stops
                // here, so only http and https text reaches Process.Start.
                if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
                {
                    MessageBox.Show(Properties.Resources.BrandingUserControl_ButtonTestUrlClick_UrlNotCorrect, Properties.Resources.BrandingUserControl_ButtonTestUrlClick_UrlTestResult);
                    return;
                }
                // Process.Start receives the raw text box text, not the parsed Uri; any exception
                // it throws lands in the catch and is reported as an incorrect URL.
                Process.Start(textBoxUrl.Text);
            }
            catch (Exception)
            {
                MessageBox.Show(Properties.Resources.BrandingUserControl_ButtonTestUrlClick_UrlNotCorrect, Properties.Resources.BrandingUserControl_ButtonTestUrlClick_UrlTestResult);
            }
        }

        private void CheckBoxEnabledCheckedChanged(object sender, EventArgs e)
        { }

        void OnUserChange(object sender, EventArgs e)
        {
            ConfigurationChangedByUser?.Invoke(sender, e);
        }

        private void LoadPictureFromFile(ref byte[] logoBytes, PictureBox pictureBox)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog { Filter = "JPEG Files(*.JPG;*.JPEG)|*.JPG;*.JPEG", RestoreDirectory = true };
            if (openFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            using (Stream stream = openFileDialog.OpenFile())
            {
                logoBytes = new byte[stream.Length];
                stream.Read(logoBytes, 0, (int)stream.Length);
                stream.Seek(0, SeekOrigin.Begin);
                pictureBox.Image = new Bitmap(stream);
            }
        }
        #endregion

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is only non-null when a designer container was created, so the check
            // avoids a null dereference on disposal.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // The base call must still run in both the disposing and finalizing paths so the
            // control's own handle and child controls are released.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BrandingUserControl));
            this.checkBoxEnabled = new System.Windows.Forms.CheckBox();
            this.labelLogoSmall = new System.Windows.Forms.Label();
            this.labelLogoLarge = new System.Windows.Forms.Label();
            this.pictureBoxLogoSmall = new System.Windows.Forms.PictureBox();
            this.pictureBoxLogoLarge = new System.Windows.Forms.PictureBox();
            this.textBoxUrl = new System.Windows.Forms.TextBox();
            this.labelUrl = new System.Windows.Forms.Label();
            this.buttonTestUrl = new System.Windows.Forms.Button();
            this.Description = new System.Windows.Forms.Label();
            this.textBoxDescription = new System.Windows.Forms.TextBox();
            this.pictureBoxLogoWeb = new System.Windows.Forms.PictureBox();
            this.labelLogoWeb = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogoSmall)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogoLarge)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogoWeb)).BeginInit();
            this.SuspendLayout();
            // 
            // checkBoxEnabled
            // 
            resources.ApplyResources(this.checkBoxEnabled, "checkBoxEnabled");
            this.checkBoxEnabled.Name = "checkBoxEnabled";
            this.checkBoxEnabled.UseVisualStyleBackColor = true;
            this.checkBoxEnabled.CheckedChanged += new System.EventHandler(this.CheckBoxEnabledCheckedChanged);
            // 
            // labelLogoSmall
            // 
            resources.ApplyResources(this.labelLogoSmall, "labelLogoSmall");
            this.labelLogoSmall.Name = "labelLogoSmall";
            // 
            // labelLogoLarge
            // 
            resources.ApplyResources(this.labelLogoLarge, "labelLogoLarge");
            this.labelLogoLarge.Name = "labelLogoLarge";
            // 
            // pictureBoxLogoSmall
            // 
            resources.ApplyResources(this.pictureBoxLogoSmall, "pictureBoxLogoSmall");
            this.pictureBoxLogoSmall.Name = "pictureBoxLogoSmall";
            this.pictureBoxLogoSmall.TabStop = false;
            this.pictureBoxLogoSmall.Click += new System.EventHandler(this.PictureBoxLogoSmallClick);
            // 
            // pictureBoxLogoLarge
            // 
            resources.ApplyResources(this.pictureBoxLogoLarge, "pictureBoxLogoLarge");
            this.pictureBoxLogoLarge.Name = "pictureBoxLogoLarge";
            this.pictureBoxLogoLarge.TabStop = false;
            this.pictureBoxLogoLarge.Click += new System.EventHandler(this.PictureBoxLogoLargeClick);
            // 
            // textBoxUrl
            // 
            resources.ApplyResources(this.textBoxUrl, "textBoxUrl");
            this.textBoxUrl.Name = "textBoxUrl";
            this.textBoxUrl.ReadOnly = true;
            this.textBoxUrl.TextChanged += new System.EventHandler(this.TextBoxUrlTextChanged);
            // 
            // labelUrl
            // 
            resources.ApplyResources(this.labelUrl, "labelUrl");
            this.labelUrl.Name = "labelUrl";
            // 
            // buttonTestUrl
            // 
            resources.ApplyResources(this.buttonTestUrl, "buttonTestUrl");
            this.buttonTestUrl.Name = "buttonTestUrl";
            this.buttonTestUrl.UseVisualStyleBackColor = true;
            this.buttonTestUrl.Click += new System.EventHandler(this.ButtonTestUrlClick);
            // 
            // Description
            // 
            resources.ApplyResources(this.Description, "Description");
            this.Description.Name = "Description";
            // 
            // textBoxDescription
            // 
            resources.ApplyResources(this.textBoxDescription, "textBoxDescription");
            this.textBoxDescription.Name = "textBoxDescription";
            this.textBoxDescription.ReadOnly = true;
            // 
            // pictureBoxLogoWeb
            // 
            resources.ApplyResources(this.pictureBoxLogoWeb, "pictureBoxLogoWeb");
            this.pictureBoxLogoWeb.Name = "pictureBoxLogoWeb";
            this.pictureBoxLogoWeb.TabStop = false;
            this.pictureBoxLogoWeb.Click += new System.EventHandler(this.PictureBoxLogoWebClick);
            // 
            // labelLogoWeb
            // 
            resources.ApplyResources(this.labelLogoWeb, "labelLogoWeb");
            this.labelLogoWeb.Name = "labelLogoWeb";
            // 
            // BrandingUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Controls.Add(this.labelLogoWeb);
            this.Controls.Add(this.pictureBoxLogoWeb);
            this.Controls.Add(this.textBoxDescription);
            this.Controls.Add(this.Description);
            this.Controls.Add(this.buttonTestUrl);
            this.Controls.Add(this.labelUrl);
            this.Controls.Add(this.textBoxUrl);
            this.Controls.Add(this.pictureBoxLogoLarge);
            this.Controls.Add(this.pictureBoxLogoSmall);
            this.Controls.Add(this.labelLogoLarge);
            this.Controls.Add(this.labelLogoSmall);
            this.Controls.Add(this.checkBoxEnabled);
            this.Name = "BrandingUserControl";
            this.Controls.SetChildIndex(this.checkBoxEnabled, 0);
            this.Controls.SetChildIndex(this.labelLogoSmall, 0);
            this.Controls.SetChildIndex(this.labelLogoLarge, 0);
            this.Controls.SetChildIndex(this.pictureBoxLogoSmall, 0);
            this.Controls.SetChildIndex(this.pictureBoxLogoLarge, 0);
            this.Controls.SetChildIndex(this.textBoxUrl, 0);
            this.Controls.SetChildIndex(this.labelUrl, 0);
            this.Controls.SetChildIndex(this.buttonTestUrl, 0);
            this.Controls.SetChildIndex(this.Description, 0);
            this.Controls.SetChildIndex(this.textBoxDescription, 0);
            this.Controls.SetChildIndex(this.pictureBoxLogoWeb, 0);
            this.Controls.SetChildIndex(this.labelLogoWeb, 0);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogoSmall)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogoLarge)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogoWeb)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private CheckBox checkBoxEnabled;
        private Label labelLogoSmall;
        private Label labelLogoLarge;
        private PictureBox pictureBoxLogoSmall;
        private PictureBox pictureBoxLogoLarge;
        private TextBox textBoxUrl;
        private Label labelUrl;
        private Button buttonTestUrl;
        private Label Description;
        private TextBox textBoxDescription;
        private PictureBox pictureBoxLogoWeb;
        private Label labelLogoWeb;
        #endregion

        private IContainer components;
    }

    internal class ConfigurationChangedEventArgs : EventArgs
    {
    }
}
