using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Transact.ClientPlugin.ReceiptControl;
using VideoOS.Transact.Common;
using VideoOS.Transact.Common.Configuration;
using VideoOS.Transact.ClientPlugin.Resources;
using System.Windows.Forms.Integration;

namespace VideoOS.Transact.ClientPlugin.ViewItem
{
    /// <summary>
    /// TransactViewItemUserControl class.
    /// This is the UserControl that will be displayed in the Views.
    /// </summary>
    public partial class TransactViewItemUserControl : ViewItemUserControl
    {
        private ElementHost _elementHost;
        private TransactView _view;
        private readonly TransactViewItemManager _viewItemManager;

        public TransactViewItemUserControl(TransactViewItemManager viewItemManager, ReceiptViewModelFactory receiptViewModelFactory, TransactSourceItemManager sourceItemManager)
        {
            _viewItemManager = viewItemManager;
            InitializeComponent();

            _elementHost = new ElementHost();
            _elementHost.Dock = DockStyle.Fill;
            _view = new TransactView(receiptViewModelFactory, sourceItemManager, this);
            // Kept hidden until Init has given the view its manager.
            _view.Visibility = System.Windows.Visibility.Hidden;

            // Registered so the WPF view follows the client's theme.
            ClientControl.Instance.RegisterUIControlForAutoTheming(_view);

            _elementHost.Child = _view;
            Controls.Add(_elementHost);
        }

        /// <summary>
        /// This method is called after the control has been fully constructed and will
        /// be displayed to the user.
        /// </summary>
        public override void Init()
        {
            // The view gets the manager before it is shown; without a manager it registers no
            // receivers.
            _view.Init(_viewItemManager);
            _view.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// This method is called when the control is going to be closed. Close all child controls and release
        /// their resource. You don't have to worry about the ViewItemUserControl part.
        /// </summary>
        public override void Close()
        {
            // The view is closed first so it stops the receipt and releases its cameras and
            // receivers. After that the host is emptied and disposed.
            _view.Close();
            _elementHost.Child = null;
            _elementHost.Dispose();
        }

        /// <summary>
        /// Return true if you want this component to have it's own toolbar.
        /// If this is true then all the SmartClient toolbar plugins will be notified with an event
        /// and you can add buttons to the toolbar.
        /// If not then the SmartClient toolbar will not show any buttons that belong to this item.
        /// </summary>
        public override bool ShowToolbar
        {
            get
            {
                // TransactView starts listening for font-size changes only after a ToolbarCreated
                // message arrives.
                return true;
            }
        }

        /// <summary>
        /// Public because TransactView forwards WPF mouse events and camera viewer clicks here.
        /// </summary>
        public void ViewItemUserControlClick(object sender, EventArgs e)
        {
            FireClickEvent();
        }

        public void ViewItemUserControlDoubleClick(object sender, EventArgs e)
        {
            FireDoubleClickEvent();
        }

        #region component designer generated code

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
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // TransactViewItemUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = global::System.Drawing.Color.Transparent;
            this.Name = "TransactViewItemUserControl";
            this.Size = new System.Drawing.Size(217, 200);
            this.Click += new EventHandler(this.ViewItemUserControlClick);
            this.DoubleClick += new EventHandler(this.ViewItemUserControlDoubleClick);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
