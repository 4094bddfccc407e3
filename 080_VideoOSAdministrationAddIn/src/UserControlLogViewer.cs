/*
 * Hosts the WPF log viewer panel inside a Windows Forms control of the administration client.
 * Activate reads which system, audit and rule log tabs the active management client profile
 * allows. It then creates a disposable view model from those options, the current culture and an
 * OEM resource handler, and places a new view bound to it in the element host. Deactivate disposes
 * that view model.
 */
using System;
using System.ComponentModel;
using VideoOS.Administration.AddIn.LogAddIn;
using VideoOS.Administration.Client;
using VideoOS.Common.Integration;
using VideoOS.Diagnostics.Logging;
using VideoOS.LogViewer.UI.Views;
using VideoOS.LogViewer.UI.ViewModels;
using LogViewerOemResourceHandler = VideoOS.Administration.AddIn.LogAddIn.LogViewerOemResourceHandler;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// This class handles the ElementHost containing the log viewer view/viewmodel.
    /// </summary>
    public class UserControlLogViewer : FrameworkUserControl
    {
        /// <summary>
        /// Holds the view model created by the latest Activate; only its IDisposable side is used
        /// here, by Deactivate.
        /// </summary>
        private IDisposable _viewModel;

        public UserControlLogViewer()
        {
            InitializeComponent();
        }

        public override void Activate(NavigationItem item)
        {
            var options = new TabVisibility
            {
                IsSystemLogVisible = StaticApp.App.VmoClient.ManagementServer.ClientProfileSection.ActiveManagementClientProfile.IsElementVisible("LogServerSystemLogs"),
                IsAuditLogVisible = StaticApp.App.VmoClient.ManagementServer.ClientProfileSection.ActiveManagementClientProfile.IsElementVisible("LogServerAuditLogs"),
                IsRuleLogVisible = StaticApp.App.VmoClient.ManagementServer.ClientProfileSection.ActiveManagementClientProfile.IsElementVisible("LogServerRuleLogs")
            };

            // A new view model is built on every activation, so each Activate should be paired
            // with a Deactivate to release the one it replaces.
            _viewModel = LogViewerPanelViewModelFactory.Create(LogManager.GetLogger("LogViewer"), new LogViewerOemResourceHandler(OemResources.Instance.Manager), StaticApp.App.Settings.CurrentCultureSpecName, options);
            var view = new LogViewerPanelView { DataContext = _viewModel };

            logViewerHost.Child = view;
            
            base.Activate(item);
        }

        public override void Deactivate()
        {
            // The null-conditional call covers a Deactivate that runs before any Activate has
            // created a view model.
            _viewModel?.Dispose();
            
            base.Deactivate();
        }

        protected override void Dispose(bool disposing)
        {
            // Releases only designer-created components; the view model is released in Deactivate.
            if (disposing && components != null)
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
            this.logViewerHost = new System.Windows.Forms.Integration.ElementHost();
            this.SuspendLayout();
            // 
            // logViewerHost
            // 
            this.logViewerHost.Dock = System.Windows.Forms.DockStyle.Fill;
            this.logViewerHost.Location = new System.Drawing.Point(0, 0);
            this.logViewerHost.Name = "logViewerHost";
            this.logViewerHost.Size = new System.Drawing.Size(1017, 595);
            this.logViewerHost.TabIndex = 0;
            this.logViewerHost.Child = null;
            // 
            // UserControlLogViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.logViewerHost);
            this.Name = "UserControlLogViewer";
            this.Size = new System.Drawing.Size(1017, 595);
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Integration.ElementHost logViewerHost;
        #endregion
    }
}
