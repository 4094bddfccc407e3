using System;
using System.Globalization;

using VideoOS.Common.Integration;

using VideoOS.Platform;
using VideoOS.Platform.Util;
using System.ComponentModel;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// This dialog shows information about the application.
    /// </summary>
    public class DialogAbout : Common.Controls.HelpForm
    {
        private IContainer components;
        private System.Windows.Forms.Label lblProductName;
        private System.Windows.Forms.Label lblProductVersion;
        private System.Windows.Forms.Label lblCompanyName;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Label lblBuildNumber;
        private System.Windows.Forms.Label labelPlugins;
        private System.Windows.Forms.ListBox listBoxPlugins;
        private Common.Controls.AboutBoxLogoVerticalResizable aboutBoxLogoVerticalResizable1;

        /// <summary>
        /// Constructor
        /// </summary>
        public DialogAbout()
        {
            // Must run first: it creates the labels and list box that the lines below write to,
            // which would otherwise be null.
            InitializeComponent();

            ShowIcon = false;
            Text = VideoOS.Administration.Controls.Properties.Forms.DialogAboutTitle + " " + OemResources.Instance.Manager.ApplicationName;
            lblProductName.Text = OemResources.Instance.Manager.ApplicationName;

            // The cast throws InvalidCastException if OemResources.Instance.App is not an
            // ApplicationResources.
            lblProductVersion.Text = VideoOS.Administration.Controls.Properties.Forms.DialogAboutVersion + " " + ((ApplicationResources)OemResources.Instance.App).Version;
            lblBuildNumber.Text = VideoOS.Administration.Controls.Properties.Forms.DialogAboutBuildNumber + " " + AssemblyProductInfo.Build;
            lblCompanyName.Text = OemResources.Instance.App.Copyright;

            foreach (PluginDefinition pluginDefinition in PluginManager.GetPluginDefinitions())
            {
                string pluginName = pluginDefinition.Name;

                // Plugins flagged ExcludeFromAboutBox add no line at all.
                if (!pluginDefinition.ExcludeFromAboutBox)
                {
                    // The first item node's name is appended only when SharedNodeId is set and at
                    // least one item node exists, for example "Foo" becomes "Foo, Cameras".
                    if (pluginDefinition.SharedNodeId != Guid.Empty && pluginDefinition.ItemNodes != null &&
                        pluginDefinition.ItemNodes.Count > 0)
                    {
                        pluginName += ", " + pluginDefinition.ItemNodes[0].Name;
                    }

                    // A null or empty VersionString adds nothing, so "Foo", "2.1", "Bar" gives
                    // "Foo v2.1 - Bar" but "Foo", "", "Bar" gives "Foo - Bar".
                    string pluginVersion = string.IsNullOrEmpty(pluginDefinition.VersionString) ? string.Empty : " v" + pluginDefinition.VersionString;
                    listBoxPlugins.Items.Add(string.Format(CultureInfo.CurrentCulture, "{0}{1} - {2}", pluginName, pluginVersion, pluginDefinition.Manufacturer));
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Components are disposed only on an explicit dispose, not when called from a
            // finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogAbout));
            lblProductName = new System.Windows.Forms.Label();
            lblProductVersion = new System.Windows.Forms.Label();
            lblCompanyName = new System.Windows.Forms.Label();
            btnOK = new System.Windows.Forms.Button();
            lblBuildNumber = new System.Windows.Forms.Label();
            labelPlugins = new System.Windows.Forms.Label();
            listBoxPlugins = new System.Windows.Forms.ListBox();
            aboutBoxLogoVerticalResizable1 = new VideoOS.Common.Controls.AboutBoxLogoVerticalResizable();
            SuspendLayout();
            // 
            // lblProductName
            // 
            resources.ApplyResources(lblProductName, "lblProductName");
            lblProductName.Name = "lblProductName";
            // 
            // lblProductVersion
            // 
            resources.ApplyResources(lblProductVersion, "lblProductVersion");
            lblProductVersion.Name = "lblProductVersion";
            // 
            // lblCompanyName
            // 
            resources.ApplyResources(lblCompanyName, "lblCompanyName");
            lblCompanyName.Name = "lblCompanyName";
            // 
            // btnOK
            // 
            resources.ApplyResources(btnOK, "btnOK");
            btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnOK.Name = "btnOK";
            // 
            // lblBuildNumber
            // 
            resources.ApplyResources(lblBuildNumber, "lblBuildNumber");
            lblBuildNumber.Name = "lblBuildNumber";
            // 
            // labelPlugins
            // 
            resources.ApplyResources(labelPlugins, "labelPlugins");
            labelPlugins.Name = "labelPlugins";
            // 
            // listBoxPlugins
            // 
            resources.ApplyResources(listBoxPlugins, "listBoxPlugins");
            listBoxPlugins.BorderStyle = System.Windows.Forms.BorderStyle.None;
            listBoxPlugins.ForeColor = System.Drawing.SystemColors.GrayText;
            listBoxPlugins.FormattingEnabled = true;
            listBoxPlugins.Name = "listBoxPlugins";
            listBoxPlugins.SelectionMode = System.Windows.Forms.SelectionMode.None;
            // 
            // aboutBoxLogoVerticalResizable1
            // 
            resources.ApplyResources(aboutBoxLogoVerticalResizable1, "aboutBoxLogoVerticalResizable1");
            aboutBoxLogoVerticalResizable1.Name = "aboutBoxLogoVerticalResizable1";
            // 
            // DialogAbout
            // 
            resources.ApplyResources(this, "$this");
            BackColor = System.Drawing.Color.White;
            Controls.Add(aboutBoxLogoVerticalResizable1);
            Controls.Add(labelPlugins);
            Controls.Add(listBoxPlugins);
            Controls.Add(lblBuildNumber);
            Controls.Add(btnOK);
            Controls.Add(lblCompanyName);
            Controls.Add(lblProductVersion);
            Controls.Add(lblProductName);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DialogAbout";
            ResumeLayout(false);
        }
        #endregion
    }
}
