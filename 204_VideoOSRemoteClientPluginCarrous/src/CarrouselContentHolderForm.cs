/*
 * Hosts an embedded image viewer control in a panel next to a text label, and turns mouse input
 * into three plain events. The form, the panel and the label all share one pair of mouse handlers,
 * so a click anywhere in the holder is reported the same way. A left click raises ClickEvent, a
 * right click raises RightClickEvent, and only a left double click raises DoubleClickEvent.
 * Callers place a viewer with SetImageViewerControl and then switch it on or off with
 * ShowImageViewer.
 */
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using VideoOS.RemoteClient.Application.Data.ContentTypes;

namespace VideoOS.RemoteClient.Plugin.Carrousel
{
    /// <summary>
    /// This is a complex user control form, which holds the embedded image viewer control.
    /// </summary>
    internal class CarrouselContentHolderForm : ContentHolderFormBase
    {
        private System.ComponentModel.Container components = null;
        private Label _textLabel;
        private Panel _imageViewerControlPanel;
        private Panel panel1;

        public CarrouselContentHolderForm() : base(new ResourceManager(Assembly.GetExecutingAssembly().GetName().Name + ".resources.Strings", System.Reflection.Assembly.GetExecutingAssembly())) 
        {
            InitializeComponent();
        }
        
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// Sizes, positions and docking come from the form's .resx through ApplyResources, not from
        /// code, and layout is suspended so all these settings apply in one pass.
        /// </summary>
        private void InitializeComponent()
        {
          System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CarrouselContentHolderForm));
          this._imageViewerControlPanel = new System.Windows.Forms.Panel();
          this._textLabel = new System.Windows.Forms.Label();
          this.panel1 = new System.Windows.Forms.Panel();
          this.panel1.SuspendLayout();
          this.SuspendLayout();
          // 
          // _imageViewerControlPanel
          // 
          this._imageViewerControlPanel.BackColor = System.Drawing.SystemColors.Control;
          resources.ApplyResources(this._imageViewerControlPanel, "_imageViewerControlPanel");
          this._imageViewerControlPanel.Name = "_imageViewerControlPanel";
          this._imageViewerControlPanel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.CarrouselContentHolderForm_MouseClick);
          this._imageViewerControlPanel.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.CarrouselContentHolderForm_MouseDoubleClick);
          this._imageViewerControlPanel.Paint += new System.Windows.Forms.PaintEventHandler(this._imageViewerControlPanel_Paint);
          // 
          // _textLabel
          // 
          resources.ApplyResources(this._textLabel, "_textLabel");
          this._textLabel.BackColor = System.Drawing.SystemColors.Control;
          this._textLabel.Name = "_textLabel";
          this._textLabel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.CarrouselContentHolderForm_MouseClick);
          this._textLabel.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.CarrouselContentHolderForm_MouseDoubleClick);
          // 
          // panel1
          // 
          this.panel1.BackColor = System.Drawing.SystemColors.Control;
          this.panel1.Controls.Add(this._imageViewerControlPanel);
          this.panel1.Controls.Add(this._textLabel);
          resources.ApplyResources(this.panel1, "panel1");
          this.panel1.Name = "panel1";
          // 
          // CarrouselContentHolderForm
          // 
          this.BackColor = System.Drawing.Color.ForestGreen;
          this.Controls.Add(this.panel1);
          this.Name = "CarrouselContentHolderForm";
          resources.ApplyResources(this, "$this");
          this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.CarrouselContentHolderForm_MouseClick);
          this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.CarrouselContentHolderForm_MouseDoubleClick);
          this.panel1.ResumeLayout(false);
          this.ResumeLayout(false);
        }

        public event System.EventHandler ClickEvent;
        /// <summary>
        /// The args passed on are the original MouseEventArgs, so a handler can cast them to read
        /// the button or position.
        /// </summary>
        protected virtual void FireClickEvent(System.EventArgs e)
        {
            if (ClickEvent != null)
                ClickEvent(this, e);
        }

        public event System.EventHandler DoubleClickEvent;
        protected virtual void FireDoubleClickEvent(System.EventArgs e)
        {
            if (DoubleClickEvent != null)
                DoubleClickEvent(this, e);
        }

        public event System.EventHandler RightClickEvent;
        protected virtual void FireRightClickEvent(System.EventArgs e)
        {
            if (RightClickEvent != null)
                RightClickEvent(this, e);
        }

        public string InfoText
        {
            set
            {
                _textLabel.Text = value;
            }
        }

        /// <summary>
        /// Reading it reports only the panel's visibility. Setting it also toggles the hosted
        /// viewer, which is the panel's first child, if one has been placed.
        /// </summary>
        public bool ShowImageViewer
        {
            get
            {
                return _imageViewerControlPanel.Visible;
            }
            set
            {
                if (_imageViewerControlPanel.Controls.Count > 0)
                    _imageViewerControlPanel.Controls[0].Visible = value;
                _imageViewerControlPanel.Visible = value;
            }
        }

        private void CarrouselContentHolderForm_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                FireClickEvent(e);
                return;
            }

            if (e.Button == MouseButtons.Right)
            {
                FireRightClickEvent(e);
                return;
            }
        }

        private void CarrouselContentHolderForm_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                FireDoubleClickEvent(e);
        }

        /// <summary>
        /// Any previous viewer is removed first, so the panel holds at most one child.
        /// ShowImageViewer relies on this when it toggles Controls[0].
        /// </summary>
        public void SetImageViewerControl(Control imageViewerControl)
        {
            _imageViewerControlPanel.Controls.Clear();

            imageViewerControl.Dock = DockStyle.Fill;
            _imageViewerControlPanel.Controls.Add(imageViewerControl);
        }

        private void _imageViewerControlPanel_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
        }
    }
}
