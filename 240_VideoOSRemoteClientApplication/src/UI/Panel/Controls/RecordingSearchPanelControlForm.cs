/*
 * Hosts a WPF element inside a Windows Forms panel control. The constructor builds the designer
 * layout, which leaves the ElementHost with no child, then sets the caption and the icon key.
 * SetPanelUIComponent later places the supplied WPF element into that host and passes the host to
 * the shared keyboard handling helper.
 */
using System.ComponentModel;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Data.CameraSettings;
using VideoOS.RemoteClient.Application.UI.Common;

namespace VideoOS.RemoteClient.Application.UI.Panel.Controls
{
    /// <summary>
    /// This class should gather and present information resources for localization.
    /// It must inherit from PanelControlFormBase.
    /// </summary>
    internal class RecordingSearchPanelControlForm : PanelControlFormBase
    {
        #region Public Class Members
        /// <summary>
        /// Constructor
        /// </summary>
        public RecordingSearchPanelControlForm ()
            :base(new ResourceManager(Assembly.GetExecutingAssembly().GetName().Name + ".UI.Panel.Controls.SequencesPreviewPanelControl.resources.Strings", Assembly.GetExecutingAssembly()))
        {
            // Creates _uiElementHost, so it must run before SetPanelUIComponent can be called;
            // until then the host's Child stays null.
            InitializeComponent();

            Caption = RecordingSearchPanelControlResources.ControlCaptionText;
            SetIconSourceKey("ImgRecordingSearchPanelIcon");
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            // Runs whether or not disposing is true, so the base class releases its own resources
            // on both the Dispose and finalizer paths.
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecordingSearchPanelControlForm));
            this._uiElementHost = new System.Windows.Forms.Integration.ElementHost();
            this._contentsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _contentsPanel
            // 
            this._contentsPanel.Controls.Add(this._uiElementHost);
            resources.ApplyResources(this._contentsPanel, "_contentsPanel");
            // 
            // _uiElementHost
            // 
            resources.ApplyResources(this._uiElementHost, "_uiElementHost");
            this._uiElementHost.Name = "_uiElementHost";
            this._uiElementHost.Child = null;
            // 
            // RecordingSearchPanelControlForm
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "RecordingSearchPanelControlForm";
            this.UserSizeable = true;
            this._contentsPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #endregion Public Class Members
        #region Public properties and functions

        
        public void SetPanelUIComponent (System.Windows.UIElement uiComponent)
        {
            // Assigning a new element replaces any earlier child; the host is passed to keyboard
            // handling only after the child is set, and each call passes it again.
            _uiElementHost.Child = uiComponent;
            Common.SCFormWPFKeyboardHandling.Handle(Application.ControllerManager, _uiElementHost);
        }
        #endregion

        /// <summary>
        /// Bridge between the WinForms panel and WPF content; its child comes only from
        /// SetPanelUIComponent.
        /// </summary>
        private System.Windows.Forms.Integration.ElementHost _uiElementHost;
        private System.ComponentModel.IContainer components = null;
    }
}
