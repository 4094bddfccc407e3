/*
 * Embeds a WPF properties panel inside the WinForms properties control that the client shows for a
 * Transact view item, using an ElementHost that fills the whole control. The constructor builds
 * the panel hidden and registers it for theming. Init then passes in the view item and source
 * managers and makes the panel visible. Close detaches the panel and disposes the host.
 */
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Transact.ClientPlugin.ReceiptControl;
using VideoOS.Transact.Common;
using System.Windows.Forms.Integration;
using System.Windows;
using System.ComponentModel;
using System.Drawing;

namespace VideoOS.Transact.ClientPlugin.ViewItem
{
    public class TransactPropertiesUserControl : PropertiesUserControl
    {
        private TransactViewItemManager _viewItemManager;
        private TransactSourceItemManager _itemManager;
        private ElementHost _elementHost;
        private TransactViewPropertiesControl _propertiesControl;
        private IContainer components;

        /// <summary>
        /// Both managers are only stored here; they are not passed to the WPF panel until Init
        /// runs.
        /// </summary>
        public TransactPropertiesUserControl(TransactViewItemManager viewItemManager, TransactSourceItemManager itemManager)
        {
            _viewItemManager = viewItemManager;
            _itemManager = itemManager;
            InitializeComponent();
            _elementHost = new ElementHost();
            _elementHost.Dock = System.Windows.Forms.DockStyle.Fill;
            _propertiesControl = new TransactViewPropertiesControl();
            // The panel stays hidden until Init has given it its managers, so it is never seen
            // before it is set up.
            _propertiesControl.Visibility = Visibility.Hidden;
            ClientControl.Instance.RegisterUIControlForAutoTheming(_propertiesControl);
            _elementHost.Child = _propertiesControl;
            Controls.Add(_elementHost);
        }

        public override void Init()
        {
            base.Init();

            _propertiesControl.Init(_viewItemManager, _itemManager);
            _propertiesControl.Visibility = Visibility.Visible;
        }
        public override void Close()
        {
            base.Close();
            // The child is cleared before the host is disposed, so the WPF panel is detached from
            // the host first.
            _elementHost.Child = null;
            _elementHost.Dispose();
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
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();

            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;

            this.Font = new Font("Arial", 9.25f, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, 0);
            this.Name = "TransactPropertiesUserControl";
            this.Size = new System.Drawing.Size(251, 200);
            this.ResumeLayout(false);
        }
        #endregion

    }
}
