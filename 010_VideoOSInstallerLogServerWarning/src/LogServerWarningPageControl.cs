/*
 * Provides the WinForms page that shows the log server warning, asks whether anonymous logging is
 * wanted, and keeps Next disabled until an acknowledgement checkbox is ticked. The texts are
 * loaded from the localized resource class at construction and again on each ReloadResources call.
 * SetParameters fills the link text from an embedded OEM resource package. The Yes radio button's
 * state is kept in anonymousLogging and passed on through CollectParameters. The checkbox drives
 * Wizard.NextEnabled both when the page activates and whenever the checkbox changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.Diagnostics;
using System.Resources;
using System.Globalization;
using System.Collections.Generic;
using System.ServiceModel;
using System.Xml;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.CodeDom.Compiler;
using VideoOS.Installer.Common;
using VideoOS.Installer.UI.Framework;
using VideoOS.Installer.LogServerWarningPlugin.Properties;
using System.Linq;

namespace VideoOS.Installer.LogServerWarningPlugin
{
    public class LogServerWarningPageControl : VideoOS.Installer.UI.Framework.WizardPageBase
	{
        /// <summary>
        /// Key under which CollectParameters passes the anonymous logging choice on to later pages.
        /// </summary>
        private const string AnonymousLoggingName = "LOGSERVER_ANONYMOUSLOGGING";
        /// <summary>
        /// Starts false, which matches the designer default where the No button is checked; only
        /// the Yes button's CheckedChanged event updates it.
        /// </summary>
        private bool anonymousLogging;
        #region Private members
        private System.ComponentModel.IContainer components;
        private FlowLayoutPanel flowLayoutPanel1;
        private Label labelHeadline;
        private Label labelEarlyDescription1;
        private RadioButton radioButtonEarlyNo;
        private RadioButton radioButtonEarlyYes;
        private Label labelInaccessibleDescription1;
        private Label labelInaccessibleDescription2;
        private LinkLabel labelInaccessibleLink;
        private CheckBox checkBoxInaccessible;
        private FlowLayoutPanel flowLayoutPanel2;
        private Label labelSteps1;
        private Label labelSteps2;
        private Label labelSteps3;
        private Label labelLinkDescription;
        private Panel panel1;
        #endregion

        public LogServerWarningPageControl()
        {
            InitializeComponent();
            // The handler only switches the resource class culture; the labels are refreshed
            // separately, through ReloadResources calling LoadResources.
            CultureManager.Instance.CultureChanged += new CultureChangedEventHandler(Instance_CultureChanged);
            PageName = "LogServerWarningPage";
            // Runs after InitializeComponent so that the localized strings replace the designer's
            // resource texts.
            LoadResources();
		}

        /// <summary>
        /// Sets each user-visible text except the link label, whose text is set in SetParameters
        /// instead.
        /// </summary>
        private void LoadResources()
        {
            this.labelHeadline.Text = Properties.VideoOS_LogServer_LogServerWarningPlugin.StringTitle;
            this.labelEarlyDescription1.Text = Properties.VideoOS_LogServer_LogServerWarningPlugin.StringEarlyDescription1;
            this.radioButtonEarlyNo.Text = Properties.VideoOS_LogServer_LogServerWarningPlugin.StringEarlyRadioNo;
            this.radioButtonEarlyYes.Text = Properties.VideoOS_LogServer_LogServerWarningPlugin.StringEarlyRadioYes;
            this.labelInaccessibleDescription1.Text = Properties.VideoOS_LogServer_LogServerWarningPlugin.StringInaccessibleDescription1;
            this.labelInaccessibleDescription2.Text = Properties.VideoOS_LogServer_LogServerWarningPlugin.StringInaccessibleDescription2;
            this.labelSteps1.Text = Properties.VideoOS_LogServer_LogServerWarningPlugin.StringSteps1;
            this.labelSteps2.Text = Properties.VideoOS_LogServer_LogServerWarningPlugin.StringSteps2;
            this.labelSteps3.Text = Properties.VideoOS_LogServer_LogServerWarningPlugin.StringSteps3;
            this.labelLinkDescription.Text = Properties.VideoOS_LogServer_LogServerWarningPlugin.StringLinkDescription;
            this.checkBoxInaccessible.Text = Properties.VideoOS_LogServer_LogServerWarningPlugin.StringInaccessibleCheckboxAccept;
        }

        public override void ReloadResources(CultureInfo culture)
        {
            // Runs the base reload first, then reassigns each label from the resource class in its
            // current culture.
            base.ReloadResources(culture);
            LoadResources();
        }

        #region WizardPageControl members

        public override void SetParameters(Dictionary<string, string> parameters)
        {
            try
            {
                // The link text comes from installres.xml embedded in this assembly. Any failure
                // while loading the XML or looking up the item is wrapped in
                // OemResourceInvalidException, with the original error as the inner exception.
                var assembly = Assembly.GetExecutingAssembly();
                var doc = new XmlDocument();
                doc.Load(assembly.GetManifestResourceStream("VideoOS.Installer.LogServerWarningPlugin.installres.xml"));
                var oemResourcePackage = new VideoOS.Utilities.OemResource.OemResourcePackage(doc);
                
                // The value is cast to string, so a value of any other type throws and is wrapped
                // below.
                this.labelInaccessibleLink.Text = (string)oemResourcePackage.GetResourceItem("LogServerInstallerWarningLink").ResourceValueAsObject;
            }
            catch (Exception ex)
            {
                throw new OemResourceInvalidException("Something went wrong when trying to get LogServerInstallerWarningLink from oem resources", ex);
            }

        }

        /// <summary>
        /// bool.ToString gives "True" or "False", so whatever reads LOGSERVER_ANONYMOUSLOGGING must
        /// parse that form.
        /// </summary>
        public override Dictionary<string, string> CollectParameters()
        {
            //parameters allow the chains of wizards to move the users chosen setup options to the next page, and/or next wizzard.
            //use this to read values from radio buttons and various other widgets and to store them where the next page can find them.
            return new Dictionary<string, string>
            {
                { AnonymousLoggingName, anonymousLogging.ToString()}
            };
        }
        #endregion

        #region Event handling
        private void WizardPage_PageActivated(object sender, PageEventArgs e)
		{
			// Checked again on every activation, so a user who comes back to the page still finds
			// Next disabled until the box is ticked.
			Wizard.NextEnabled = this.checkBoxInaccessible.Checked;
		}

        private void Wizard_checkBoxAccept_CheckedChanged(object sender, EventArgs e)
        {
            // Unticking the box disables Next again, so the user cannot move forward without the
            // acknowledgement.
            Wizard.NextEnabled = this.checkBoxInaccessible.Checked;
        }

        private void Wizard_DownloaderLink_Clicked(object sender, EventArgs e)
        {
            // Marked as visited even when the text is empty; Process.Start then opens the text
            // with the shell's default handler, for example a browser for a URL.
            this.labelInaccessibleLink.LinkVisited = true;

            if (!string.IsNullOrEmpty(this.labelInaccessibleLink.Text))
                Process.Start(this.labelInaccessibleLink.Text);
        }

        void Instance_CultureChanged(object sender, CultureChangedEventArgs e)
        {
            VideoOS_LogServer_LogServerWarningPlugin.Culture = e.Culture;
        }

        #endregion

        private void Wizard_radioButtonEarlyYes_CheckedChanged(object sender, EventArgs e)
        {
            // Only the Yes button is wired to this handler. Because both buttons share a
            // container, choosing No unchecks Yes and raises this handler, which sets the flag
            // back to false.
            if (sender is RadioButton radio)
            {
                anonymousLogging = radio.Checked;
            }
        }

        #region Windows Form Designer generated code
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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogServerWarningPageControl));
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.labelHeadline = new System.Windows.Forms.Label();
            this.labelEarlyDescription1 = new System.Windows.Forms.Label();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.radioButtonEarlyNo = new System.Windows.Forms.RadioButton();
            this.radioButtonEarlyYes = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelInaccessibleDescription1 = new System.Windows.Forms.Label();
            this.labelInaccessibleDescription2 = new System.Windows.Forms.Label();
            this.labelSteps1 = new System.Windows.Forms.Label();
            this.labelSteps2 = new System.Windows.Forms.Label();
            this.labelSteps3 = new System.Windows.Forms.Label();
            this.labelLinkDescription = new System.Windows.Forms.Label();
            this.labelInaccessibleLink = new System.Windows.Forms.LinkLabel();
            this.checkBoxInaccessible = new System.Windows.Forms.CheckBox();
            this.WizardPage.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // WizardPage
            // 
            this.WizardPage.AutoScaleDimensions = new System.Drawing.SizeF(0F, 0F);
            this.WizardPage.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.WizardPage.BackColor = System.Drawing.Color.Transparent;
            this.WizardPage.Controls.Add(this.flowLayoutPanel1);
            resources.ApplyResources(this.WizardPage, "WizardPage");
            this.WizardPage.FinishPage = false;
            this.WizardPage.FlowId = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.WizardPage.Name = "WizardPage";
            this.WizardPage.PageActivated += new VideoOS.Installer.UI.Framework.PageEventHandler(this.WizardPage_PageActivated);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.labelHeadline);
            this.flowLayoutPanel1.Controls.Add(this.labelEarlyDescription1);
            this.flowLayoutPanel1.Controls.Add(this.flowLayoutPanel2);
            this.flowLayoutPanel1.Controls.Add(this.panel1);
            this.flowLayoutPanel1.Controls.Add(this.labelInaccessibleDescription1);
            this.flowLayoutPanel1.Controls.Add(this.labelInaccessibleDescription2);
            this.flowLayoutPanel1.Controls.Add(this.labelSteps1);
            this.flowLayoutPanel1.Controls.Add(this.labelSteps2);
            this.flowLayoutPanel1.Controls.Add(this.labelSteps3);
            this.flowLayoutPanel1.Controls.Add(this.labelLinkDescription);
            this.flowLayoutPanel1.Controls.Add(this.labelInaccessibleLink);
            this.flowLayoutPanel1.Controls.Add(this.checkBoxInaccessible);
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // labelHeadline
            // 
            resources.ApplyResources(this.labelHeadline, "labelHeadline");
            this.labelHeadline.Name = "labelHeadline";
            // 
            // labelEarlyDescription1
            // 
            resources.ApplyResources(this.labelEarlyDescription1, "labelEarlyDescription1");
            this.labelEarlyDescription1.Name = "labelEarlyDescription1";
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Controls.Add(this.radioButtonEarlyNo);
            this.flowLayoutPanel2.Controls.Add(this.radioButtonEarlyYes);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // radioButtonEarlyNo
            // 
            resources.ApplyResources(this.radioButtonEarlyNo, "radioButtonEarlyNo");
            this.radioButtonEarlyNo.Checked = true;
            this.radioButtonEarlyNo.Name = "radioButtonEarlyNo";
            this.radioButtonEarlyNo.TabStop = true;
            this.radioButtonEarlyNo.UseVisualStyleBackColor = true;
            // 
            // radioButtonEarlyYes
            // 
            resources.ApplyResources(this.radioButtonEarlyYes, "radioButtonEarlyYes");
            this.radioButtonEarlyYes.Name = "radioButtonEarlyYes";
            this.radioButtonEarlyYes.UseVisualStyleBackColor = true;
            this.radioButtonEarlyYes.CheckedChanged += Wizard_radioButtonEarlyYes_CheckedChanged;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // labelInaccessibleDescription1
            // 
            resources.ApplyResources(this.labelInaccessibleDescription1, "labelInaccessibleDescription1");
            this.labelInaccessibleDescription1.Name = "labelInaccessibleDescription1";
            // 
            // labelInaccessibleDescription2
            // 
            resources.ApplyResources(this.labelInaccessibleDescription2, "labelInaccessibleDescription2");
            this.labelInaccessibleDescription2.Name = "labelInaccessibleDescription2";
            // 
            // labelSteps1
            // 
            resources.ApplyResources(this.labelSteps1, "labelSteps1");
            this.labelSteps1.Name = "labelSteps1";
            // 
            // labelSteps2
            // 
            resources.ApplyResources(this.labelSteps2, "labelSteps2");
            this.labelSteps2.Name = "labelSteps2";
            // 
            // labelSteps3
            // 
            resources.ApplyResources(this.labelSteps3, "labelSteps3");
            this.labelSteps3.Name = "labelSteps3";
            // 
            // labelLinkDescription
            // 
            resources.ApplyResources(this.labelLinkDescription, "labelLinkDescription");
            this.labelLinkDescription.Name = "labelLinkDescription";
            // 
            // labelInaccessibleLink
            // 
            resources.ApplyResources(this.labelInaccessibleLink, "labelInaccessibleLink");
            this.labelInaccessibleLink.Name = "labelInaccessibleLink";
            this.labelInaccessibleLink.TabStop = true;
            this.labelInaccessibleLink.Click += new System.EventHandler(this.Wizard_DownloaderLink_Clicked);
            // 
            // checkBoxInaccessible
            // 
            resources.ApplyResources(this.checkBoxInaccessible, "checkBoxInaccessible");
            this.checkBoxInaccessible.Name = "checkBoxInaccessible";
            this.checkBoxInaccessible.UseVisualStyleBackColor = true;
            this.checkBoxInaccessible.CheckedChanged += new System.EventHandler(this.Wizard_checkBoxAccept_CheckedChanged);
            // 
            // LogServerWarningPageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "LogServerWarningPageControl";
            this.WizardPage.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
		#endregion
    }

    /// <summary>
    /// Thrown by SetParameters when the link text cannot be read from the embedded OEM resources;
    /// it keeps the original error as the inner exception.
    /// </summary>
    [Serializable]
    internal class OemResourceInvalidException : Exception
    {
        public OemResourceInvalidException()
        {
        }

        public OemResourceInvalidException(string message) : base(message)
        {
        }

        public OemResourceInvalidException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected OemResourceInvalidException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }

    internal abstract class AssemblyInfo
    {
        internal const string Major = "20";
        internal const string Minor = "1";
        internal const string Build = "14";
        internal const string Revision = "1";
        internal const string BuildDate = "13-09-2021 15:06:23";



        internal const string Version = Major+"."+Minor+"."+Build+"."+Revision;
        internal const string FileVersion = "20.1.14.1";
        internal const string AssemblyVersion = "1.0.0.0";

        internal const string CompanyName = @"";
        internal const string Copyright = @"Copyright © Calbevia Systems A/S. All rights reserved";
        internal const string Trademark = @"";
        internal const string ProductName = "VideoOS";
        internal const string Description = @"Log installer plugin";
        internal const string Comments = @"";

        internal const string Configuration = "Release";
        internal const string FullDescription = Description;
    }

}
