/*
 * Hosts the workspace by docking three controls created elsewhere: a content grid filling the
 * client area, a title bar at the top and a timeline at the bottom. After Initialize, the title
 * bar is shown or hidden by toggling AutoHide on any WorkspaceToolbarForm child. The timeline is
 * collapsed or given a height through a resize posted to the UI thread.
 */
using System.ComponentModel;
using System.Windows.Forms;

using VideoOS.RemoteClient.Application.UI.Common;

using VideoOS.UI.Common.Forms;

namespace VideoOS.RemoteClient.Application.UI.Content
{
    internal class ContentManagerForm : UIComponentFormBase
    {
        private System.ComponentModel.Container components;

        static ContentManagerForm()
        {
        }

        public ContentManagerForm() : base(null)
        {
            // 
            // Required for Windows Forms Designer support
            //
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContentManagerForm));
            this.SuspendLayout(); 
            //
            // ContentManagerForm
            //
            this.Name = "ContentManagerForm";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
        }
        #endregion

        public static System.Drawing.Size PreferredSize
        {
            get
            {
                // Always reports an empty size, unlike the toolbar's PreferredSize used in
                // Initialize.
                return new System.Drawing.Size(0, 0);
            }
        }

        /// <summary>
        /// The order of adding matters: WinForms docks controls from the last added to the first.
        /// The Fill grid, added first, is therefore laid out last and takes only the space the top
        /// and bottom controls leave.
        /// </summary>
        public void Initialize(Control titleBarFormControl, Control contentGridFormControl, Control timelineControl)
        {
            // Dock content grid form - ensures that it will occupy all of the client space
            contentGridFormControl.Dock = DockStyle.Fill;
            Controls.Add(contentGridFormControl);

            // Dock content title bar form
            titleBarFormControl.Size = VideoOS.RemoteClient.Application.UI.Content.WorkspaceToolbar.WorkspaceToolBar.PreferredSize;
            titleBarFormControl.Dock = DockStyle.Top;
            Controls.Add(titleBarFormControl);              // Docking affects zOrder - docking the last control to be added

            // Dock timeline tabcontrol form
            timelineControl.Size = new System.Drawing.Size(0, 0);
            // The timeline starts at zero size, so it occupies no space until ShowTimelineForm
            // gives it a height; bottom docking stretches its width.
            timelineControl.Dock = DockStyle.Bottom;
            Controls.Add(timelineControl);
        }        

        public void ShowContentTitleBarForm(bool show)
        {
            // Hide (or show) the title bar
            foreach (Control control in Controls)
            {
                VideoOS.RemoteClient.Application.UI.Content.WorkspaceToolbar.WorkspaceToolbarForm frm =
                    control as VideoOS.RemoteClient.Application.UI.Content.WorkspaceToolbar.WorkspaceToolbarForm;
                if (frm != null)
                {
                    frm.AutoHide = !show;
                }
            }
        }

        private delegate void AsyncUpdateTimelineSizeHandler(System.Drawing.Size newSize);

        /// <summary>
        /// Only the height matters, because bottom docking sets the width. ShowTimelineForm(true,
        /// 120) posts Size(0, 120), while show false posts Size.Empty and collapses the timeline.
        /// </summary>
        public void ShowTimelineForm(bool show, int height)
        {
            //Default
            System.Drawing.Size newSize = System.Drawing.Size.Empty;

            if (show)
            {
                newSize.Height = height;
            }

            // BeginInvoke queues the resize on the thread that owns ControlOnUiThread and returns
            // at once. Callers therefore do not wait, and the size changes later.
            Application.ControllerManager.ApplicationController.ControlOnUiThread.BeginInvoke(
                new AsyncUpdateTimelineSizeHandler(AsyncUpdateTimelineSize), newSize);
        }

        private void AsyncUpdateTimelineSize(System.Drawing.Size newSize)
        {
            foreach (Control control in Controls)
            {
                // Uses an exact type comparison, so a subclass of MainTimelineForm is not resized;
                // only the first match is changed.
                if (control.GetType() == typeof(VideoOS.RemoteClient.Application.UI.Timeline.MainTimelineForm))
                {
                    control.Size = newSize;
                    break;
                }
            }
        }
    }
}
