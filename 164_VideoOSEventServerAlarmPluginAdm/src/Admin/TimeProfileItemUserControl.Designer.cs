using System.Drawing;
using System.Windows.Forms;
using VideoOS.EventServer.AlarmPlugin.Admin.Admin;
using VideoOS.EventServer.AlarmPlugin.Shared.Resources;


namespace VideoOS.EventServer.AlarmPlugin.Admin.Admin
{
    partial class TimeProfileItemUserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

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
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimeProfileItemUserControl));
            userControlTimeProfileInfo1 = new VideoOS.Central.ClientControl.Controls.TimeProfile.UserControlTimeProfileInfo();
            SuspendLayout();
            // 
            // userControlTimeProfileInfo1
            // 
            userControlTimeProfileInfo1.App = null;
            userControlTimeProfileInfo1.Description = "";
            userControlTimeProfileInfo1.Dock = DockStyle.Fill;
            userControlTimeProfileInfo1.Name = "userControlTimeProfileInfo1";
            userControlTimeProfileInfo1.NameOfProfile = "";
            userControlTimeProfileInfo1.TimeXML = TimeProfileItemManager.EmptyTimeProfileXml;
            // 
            // TimeProfileItemUserControl
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = Color.WhiteSmoke;
            Controls.Add(userControlTimeProfileInfo1);
            Name = "TimeProfileItemUserControl";
            ResumeLayout(false);
        }

        #endregion

        private VideoOS.Central.ClientControl.Controls.TimeProfile.UserControlTimeProfileInfo userControlTimeProfileInfo1;
    }
}
