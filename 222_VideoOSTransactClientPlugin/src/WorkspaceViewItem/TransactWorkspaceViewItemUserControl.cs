using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Transact.Services.Client;
using VideoOS.Transact.Common;
using VideoOS.Transact.Common.AuditLog;
using VideoOS.Transact.ClientPlugin.WorkspaceViewItem.ViewModels;

namespace VideoOS.Transact.ClientPlugin.WorkspaceViewItem
{
    /// <summary>
    /// Windows Forms view item that hosts the WPF TransactWorkspaceView in an ElementHost.
    /// </summary>
    public class TransactWorkspaceViewItemUserControl : ViewItemUserControl
    {
        private System.ComponentModel.IContainer components;   // Required by the Windows Form Designer

        private readonly System.Windows.Forms.Integration.ElementHost _elementHost;
        private readonly TransactWorkspaceView _view;
        private readonly TransactWorkspaceViewModel _viewModel;
        private readonly TransactSourceItemManager _itemManager;
        private readonly TransactWorkspaceViewItemManager _viewItemManager;

        /// <summary>
        /// The ElementHost and view outlive the constructor. The host is disposed in Close.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        public TransactWorkspaceViewItemUserControl(
            TransactWorkspaceViewItemManager viewItemManager,
            TransactSourceItemManager itemManager,
            ITransactQueryClient queryClient,
            IAuditLogger auditLogger)
        {
            InitializeComponent();
            _itemManager = itemManager;
            _viewItemManager = viewItemManager;

            _elementHost = new System.Windows.Forms.Integration.ElementHost
            {
                Dock = DockStyle.Fill
            };

            // Hide this view from the GUI, until it is initialized all the way...
            _view = new TransactWorkspaceView(queryClient) { Visibility = Visibility.Collapsed };

            // Created here but handed to the view only in Init, so the view has no DataContext
            // until then.
            _viewModel = new TransactWorkspaceViewModel(queryClient, _itemManager, auditLogger);

            // Register the view for invidiual theming, so the plugin is styled according to the theme selected in the 'File | Setup | General' menu in the Smart Client.
            ClientControl.Instance.RegisterUIControlForAutoTheming(_view);

            // Theming is registered before the view is hosted.
            _elementHost.Child = _view;
            this.Controls.Add(_elementHost);
        }

        /// <summary>
        /// The view stays Collapsed until its Init has run, so it is never shown without a
        /// DataContext.
        /// </summary>
        public override void Init()
        {
            _view.Init(_viewModel, _viewItemManager);

            // Show the view, as we are all initialized now...
            _view.Visibility = Visibility.Visible;
        }

        public override void Close()
        {
            // The view is closed first so its receivers and camera are released while it is still
            // hosted. The child is then detached before the host is disposed.
            _view.Close();             

            _elementHost.Child = null;
            _elementHost.Dispose();
        }

        // Return true to request that the ViewItemUserControl is shown with a toolbar above it.
        public override bool ShowToolbar
        {
            get { return false; }
        }

        /// <summary>
        /// Forwards clicks so the client can select this view item.
        /// </summary>
        private void ViewItemUserControlClick(object sender, EventArgs e)
        {
            FireClickEvent();
        }

        /// <summary>
        /// Forwards double clicks to the client in the same way.
        /// </summary>
        private void ViewItemUserControlDoubleClick(object sender, EventArgs e)
        {
            FireDoubleClickEvent();
        }

        /// <summary>
        /// Clean up any used resources.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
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
            // 
            // TransactWorkspaceViewItemUserControl
            // 
            this.SuspendLayout();

            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Transparent;
            this.Name = "TransactWorkSpaceViewItemUserControl";
            this.Size = new System.Drawing.Size(217, 179);
            this.Click += ViewItemUserControlClick;
            this.DoubleClick += ViewItemUserControlDoubleClick;
            this.ResumeLayout(false);
            
        }
        #endregion
    }
}
