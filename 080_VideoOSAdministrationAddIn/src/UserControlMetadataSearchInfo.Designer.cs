using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Resources;
using System.Windows;


namespace VideoOS.Administration.AddIn
{
    public partial class UserControlMetadataSearchInfo
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UserControlMetadataSearchInfo));
            metadataSearchCategoryHost = new System.Windows.Forms.Integration.ElementHost();
            this.SuspendLayout();
            // 
            // metadataSearchCategoryHost
            // 
            resources.ApplyResources(metadataSearchCategoryHost, "metadataSearchCategoryHost");
            metadataSearchCategoryHost.Name = "metadataSearchCategoryHost";
            metadataSearchCategoryHost.Child = null;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            Controls.Add(metadataSearchCategoryHost);
            Name = "UserControlMetadataSearchInfo";
            this.ResumeLayout(false);
        }

        #endregion

        private readonly VideoOS.Administration.WpfControls.MetadataSearchCategoryUserControl _metadataSearchCategoryUserControl;
        private System.Windows.Forms.Integration.ElementHost metadataSearchCategoryHost;
    }
}
