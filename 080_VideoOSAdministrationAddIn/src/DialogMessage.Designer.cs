using VideoOS.Common;

namespace VideoOS.Administration.AddIn
{
    partial class DialogMessage
    {
        private System.ComponentModel.IContainer components = null;
        private Infragistics.Win.UltraWinStatusBar.UltraStatusBar ultraStatusBar1;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtMessage;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogMessage));
            this.ultraStatusBar1 = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
            this.txtMessage = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            ((System.ComponentModel.ISupportInitialize)(this.txtMessage)).BeginInit();
            this.SuspendLayout();
            //
            // ultraStatusBar1
            //
            resources.ApplyResources(this.ultraStatusBar1, "ultraStatusBar1");
            this.ultraStatusBar1.Name = "ultraStatusBar1";
            //
            // txtMessage
            //
            this.txtMessage.AlwaysInEditMode = true;
            resources.ApplyResources(this.txtMessage, "txtMessage");
            this.txtMessage.Name = "txtMessage";
            this.txtMessage.ReadOnly = true;
            this.txtMessage.Scrollbars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtMessage.Enter += new System.EventHandler(this.OnEnter);
            //
            // DialogMessage
            //
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.txtMessage);
            this.Controls.Add(this.ultraStatusBar1);
            this.MinimizeBox = false;
            this.Name = "DialogMessage";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.OnLoad);
            ((System.ComponentModel.ISupportInitialize)(this.txtMessage)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
