/*
 * Hosts a WPF WorkSpaceTabView inside a Windows Forms UI component form through an ElementHost
 * docked to fill it. The view model passed in is handed to the view and kept in Model. The host is
 * also passed to SCFormWPFKeyboardHandling together with the controller manager.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.UI.WorkspaceTab
{
    public class WorkSpaceManagerForm : UIComponentFormBase
    {
        private System.ComponentModel.IContainer components;
        private ElementHost elementHost1;

        /// <summary>
        /// The parameterless form passes null for both the model and the controller manager.
        /// </summary>
        public WorkSpaceManagerForm() : this(null, null) { }

        public WorkSpaceManagerForm(WorkSpaceTabViewModel model, ControllerManager controllerManager)
        {
            InitializeComponent();

            elementHost1.Child = new WorkSpaceTabView(model);

            SCFormWPFKeyboardHandling.Handle(controllerManager, elementHost1);

            Model = model;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.SuspendLayout();

            // elementHost1
            this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost1.Location = new System.Drawing.Point(0, 0);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(584, 45);
            this.elementHost1.TabIndex = 0;
            this.elementHost1.Text = "elementHost1";
            
            // WorkSpaceManagerForm
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.elementHost1);
            this.Name = "WorkSpaceManagerForm";
            this.Size = new System.Drawing.Size(584, 45);
            this.ResumeLayout(false);
        }
        public WorkSpaceTabViewModel Model { get; private set; }

        static public Size PreferredSize
        {
            get
            {
                // Reports a preferred height of 30 with zero width, which is smaller than the
                // 45-pixel designer size.
                return new Size(0, 30);
            }
        }
    }
}
