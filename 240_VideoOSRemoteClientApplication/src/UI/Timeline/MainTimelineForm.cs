/*
 * Wraps a WPF timeline element in a docked WinForms ElementHost. The constructor stores the
 * controller manager and builds the empty host. Initialize must be called afterwards to supply the
 * timeline element and register keyboard handling. Dispose detaches and disposes the host on the
 * thread that owns it, then releases components. TimelineHeight is a plain value kept only for
 * saving state.
 */
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.UI.Common;

namespace VideoOS.RemoteClient.Application.UI.Timeline
{
    public class MainTimelineForm : UIComponentFormBase
    {
        private readonly VideoOS.RemoteClient.Application.Controllers.ControllerManager.ControllerManager _controllerManager;

        public MainTimelineForm(VideoOS.RemoteClient.Application.Controllers.ControllerManager.ControllerManager controllerManager)
        {
            _controllerManager = controllerManager;
            InitializeComponent();
        }

        /// <summary>
        /// For saving state only, retrieve and save the current timeline height using the splitter in the container, so
        /// it can be restored at next login.
        /// </summary>
        public int TimelineHeight { get; set; }


        /// <summary>
        /// Sets the given element as the host's only child, replacing any earlier one, and
        /// registers the host for keyboard handling with the stored controller manager.
        /// </summary>
        public void Initialize(System.Windows.UIElement timelineUiElement)
        {
            elementHost1.Child = timelineUiElement;
            SCFormWPFKeyboardHandling.Handle(_controllerManager, elementHost1);
        }


        protected override void Dispose(bool disposing)
        {
            // Any exception while tearing down the host is caught and ignored, so the components
            // and base disposal below still run.
            try
            {
                if (elementHost1 != null)
                {
                    // When called from another thread, Invoke runs the teardown synchronously on
                    // the host's thread, so elementHost1 is already null before execution
                    // continues.
                    if (elementHost1.InvokeRequired)
                    {
                        elementHost1.Invoke(new System.Threading.ThreadStart(delegate
                        {
                            // The child is cleared first, detaching the WPF element from the host
                            // before the host is disposed.
                            elementHost1.Child = null;
                            elementHost1.Dispose();
                            elementHost1 = null;
                        }));
                    }
                    else
                    {
                        elementHost1.Child = null;
                        elementHost1.Dispose();
                        elementHost1 = null;
                    }
                }
            }
            catch (System.Exception)
            {
            }

            // The host teardown above runs whatever the value of disposing; only the components
            // depend on it.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #region Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.SuspendLayout();
            // 
            // elementHost1
            // 
            this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost1.Location = new System.Drawing.Point(0, 0);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(699, 105);
            this.elementHost1.TabIndex = 0;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = null;
            // 
            // MainTimelineForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.elementHost1);
            this.Name = "MainTimelineForm";
            this.Size = new System.Drawing.Size(699, 105);
            this.ResumeLayout(false);
        }

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Integration.ElementHost elementHost1;








    }
}
