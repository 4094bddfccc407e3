/*
 * Hosts a camera's image viewer control in a panel inside the base form's content panel and can
 * swap it for a "not available" panel that shows a watermark picture and a message label. Clicks
 * on the form, the viewer panel, the picture or the label are forwarded as ClickEvent,
 * RightClickEvent or DoubleClickEvent. The not-available panel and its children are built once, on
 * the first ShowCameraNotAvailable call, and then reused; HideCameraNotAvailable only switches
 * visibility back. Their layout is recomputed on every resize and every show. The watermark
 * follows the theme controller's current theme through a ThemeChangedEvent subscription, which
 * Close removes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.Theme;
using VideoOS.RemoteClient.Application.Properties;
using System.Resources;
using System.Reflection;
namespace VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType
{
    /// <summary>
    /// Class defining the Windows Form holder for cameras.
    /// </summary>
    internal class CameraContentHolderForm : ContentHolderFormBase
    {
        /// <summary>
        /// This panel will host the image viewer control.
        /// </summary>
        private Panel _imageViewerControlPanel;

        /// <summary>
        /// This panel will host the contents that should be displayed when the camera is not available.
        /// </summary>
        private Panel _cameraNoAvailablePanel;

        /// <summary>
        /// This picturebox will display the warningimage when the camera is not available (watermark)
        /// </summary>
        private PictureBox _cameraNotAvaiablePictureBox;

        /// <summary>
        /// This control will display the text when the camera is not available.
        /// </summary>
        private Label _cameraNotAvailableLabel;

        /// <summary>
        /// Occurs when a camera is clicked.
        /// </summary>
        public event EventHandler ClickEvent;

        /// <summary>
        /// Fires the <see cref="ClickEvent"/>.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs"/> to pass along for the event.</param>
        protected virtual void FireClickEvent(EventArgs e)
        {
            // The null check keeps a raise with no subscribers from throwing; the same pattern
            // guards the other two events.
            if (ClickEvent != null)
            {
                ClickEvent(this, e);
            }
        }

        /// <summary>
        /// Occurs when a camera is double-clicked.
        /// </summary>
        public event EventHandler DoubleClickEvent;

        /// <summary>
        /// Tooltip used to show camera-error message.
        /// </summary>
        private ToolTip _tooltip = new ToolTip();

        /// <summary>
        /// Fires the <see cref="DoubleClickEvent"/>.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs"/> to pass along for the event.</param>
        protected virtual void FireDoubleClickEvent(EventArgs e)
        {
            if (DoubleClickEvent != null)
            {
                DoubleClickEvent(this, e);
            }
        }

        /// <summary>
        /// Occurs when a camera is right-clicked.
        /// </summary>
        public event EventHandler RightClickEvent;

        /// <summary>
        /// Fires the <see cref="RightClickEvent"/>.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs"/> to pass along for the event.</param>
        protected virtual void FireRightClickEvent(EventArgs e)
        {
            if (RightClickEvent != null)
            {
                RightClickEvent(this, e);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CameraContentHolderForm"/> class.
        /// </summary>
        public CameraContentHolderForm():base(new ResourceManager(Assembly.GetExecutingAssembly().GetName().Name + ".Data.ContentTypes.CameraContentType.resources.Strings", Assembly.GetExecutingAssembly()), true)
        {
            // Builds the viewer panel inside the base's _contentPanel and wires the same mouse
            // handlers to both the panel and the form, so clicks on either reach the same code.
            InitializeComponent();
        }

        /// <summary>
        /// Initializes the component.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CameraContentHolderForm));
            this._imageViewerControlPanel = new System.Windows.Forms.Panel();
            this._contentPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _contentPanel
            // 
            this._contentPanel.Controls.Add(this._imageViewerControlPanel);
            // 
            // _imageViewerControlPanel
            // 
            this._imageViewerControlPanel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._imageViewerControlPanel, "_imageViewerControlPanel");
            this._imageViewerControlPanel.Name = "_imageViewerControlPanel";
            this._imageViewerControlPanel.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.CameraContentHolderForm_MouseDoubleClick);
            this._imageViewerControlPanel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.CameraContentHolderForm_MouseClick);
            // 
            // CameraContentHolderForm
            // 
            this.Name = "CameraContentHolderForm";
            this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.CameraContentHolderForm_MouseDoubleClick);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.CameraContentHolderForm_MouseClick);
            this.SizeChanged += new EventHandler(CameraContentHolderForm_SizeChanged);
            this._contentPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        // When any part of the camera is clicked, send event.
        private void CameraContentHolderForm_MouseClick(object sender, MouseEventArgs e)
        {
            // Only left and right buttons raise events; middle and extra buttons are ignored. The
            // MouseEventArgs is passed on as plain EventArgs.
            if (e.Button == MouseButtons.Left)
            {
                FireClickEvent(e);
            }
            else if (e.Button == MouseButtons.Right)
            {
                FireRightClickEvent(e);
            }
            
        }

        private void CameraContentHolderForm_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Only a left double-click raises DoubleClickEvent; a right double-click raises
            // nothing here.
            if (e.Button == MouseButtons.Left)
            {
                FireDoubleClickEvent(e);
            }
        }
        private void CameraContentHolderForm_SizeChanged(object sender, EventArgs e)
        {
            // Runs on every resize, even before the not-available panel exists; both layout
            // methods tolerate those fields being null.
            UpdateCameraNotAvailableLayout();
        }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        public override void Close()
        {
            // Cleanup is gated on the panel, which exists only after ShowCameraNotAvailable. That
            // is also the only place the theme subscription is added, so the unsubscribe below
            // pairs with it.
            if(_cameraNoAvailablePanel!=null)
            {
                
                if (_tooltip!=null)
                {
                    _tooltip.RemoveAll();
                    _tooltip.Dispose();
                }
                if (_cameraNoAvailablePanel!=null)
                {
                    _cameraNoAvailablePanel.Dispose();
                    _cameraNoAvailablePanel = null;
                }
                if (_cameraNotAvaiablePictureBox!=null)
                {
                    _cameraNotAvaiablePictureBox.Dispose();
                    _cameraNotAvaiablePictureBox = null;
                }
                if (_cameraNotAvailableLabel != null)
                {
                    _cameraNotAvailableLabel.Dispose();
                    _cameraNotAvailableLabel = null;
                }
                // Removing with a new delegate instance works because delegates compare equal by
                // target and method. Without this line, the theme controller would keep a
                // reference to this form after it closes.
                Application.ControllerManager.ThemeController.ThemeChangedEvent -= new EventHandler<ThemeChangedEventArgs>(ThemeController_ThemeChangedEvent);

                _cameraNoAvailablePanel = null;
            }

            base.Close();
        }

        /// <summary>
        /// Sets the image viewer control.
        /// </summary>
        /// <param name="imageViewerControl">Image viewer control.</param>
        public void SetImageViewerControl(Control imageViewerControl)
        {
            // Clear detaches the previous viewer control without disposing it, so the caller keeps
            // ownership of it.
            this._imageViewerControlPanel.Controls.Clear();

            imageViewerControl.Dock = DockStyle.Fill;
            this._imageViewerControlPanel.Controls.Add(imageViewerControl);
        }

        /// <summary>
        /// Shows the camera not available.
        /// </summary>
        /// <param name="message">The message.</param>
        internal void ShowCameraNotAvailable(string message)
        {
            // The viewer is hidden on every call, so only the not-available panel shows in the
            // content area.
            this._imageViewerControlPanel.Visible = false;
            if (this._cameraNoAvailablePanel == null)
            {

                this._cameraNoAvailablePanel = new Panel();

                this._contentPanel.SuspendLayout();
                _cameraNoAvailablePanel.Dock = DockStyle.None;
               // Insets the panel 16 pixels on each side. For example, a 400x300 form gives a
               // 368x268 panel at (16,16), and the four-way anchor keeps that inset on resize.
               _cameraNoAvailablePanel.Location = new Point(16, 16);
               _cameraNoAvailablePanel.Size = new Size(Width - 32, Height - 32);
                
                _cameraNoAvailablePanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                _cameraNoAvailablePanel.Margin = new Padding(3);

                this._cameraNotAvaiablePictureBox = new PictureBox();
                // Zoom scales the watermark to fit the box while keeping its aspect ratio.
                this._cameraNotAvaiablePictureBox.SizeMode = PictureBoxSizeMode.Zoom;
               
                this._cameraNotAvaiablePictureBox.Click += new EventHandler(CameraNotAvailablePictureBox_Click);
                this._cameraNotAvaiablePictureBox.DoubleClick += new EventHandler(CameraNotAvailablePictureBox_DoubleClick);
              
                // The panel already exists here, so the picture is centred in it. For a 368x268
                // panel, the box is 150x150 at (109,59).
                UpdateCameraNotAvailableImageLayout();
                
                this._cameraNotAvailableLabel = new Label();
                this._cameraNotAvailableLabel.BackColor = Color.Transparent;
                // This first position uses three quarters of the form's height.
                // UpdateCameraNotAvailableLabelLayout later repositions the label using the
                // panel's height instead.
                this._cameraNotAvailableLabel.Location = new Point(0, (int)(Height * 0.75));
                this._cameraNotAvailableLabel.Width = this._cameraNoAvailablePanel.Width;
                this._cameraNotAvailableLabel.Height = 30;
                this._cameraNotAvailableLabel.TextAlign = ContentAlignment.TopCenter;
                

                this._cameraNoAvailablePanel.Controls.Add(this._cameraNotAvaiablePictureBox);
                this._cameraNoAvailablePanel.Controls.Add(this._cameraNotAvailableLabel);

                // Puts the label above the picture box in z-order, so text stays visible where the
                // two overlap.
                this._cameraNotAvailableLabel.BringToFront();

                this._cameraNotAvailableLabel.Click += new EventHandler(CameraNotAvailableLabel_Click);
                this._cameraNotAvailableLabel.DoubleClick += new EventHandler(CameraNotAvailableLabel_DoubleClick);

                // The tooltip shows the message when hovering over the label. It is only set here,
                // when the panel is built.
                this._tooltip = new ToolTip();
                this._tooltip.SetToolTip(this._cameraNotAvailableLabel, message);

                this._contentPanel.Controls.Add(this._cameraNoAvailablePanel);
                this._contentPanel.ResumeLayout();

                // Hands the panel to the theme controller, then subscribes so the watermark can be
                // swapped when the theme changes.
                Application.ControllerManager.ThemeController.AddWinFormControl(_cameraNoAvailablePanel);
                Application.ControllerManager.ThemeController.ThemeChangedEvent += new EventHandler<ThemeChangedEventArgs>(ThemeController_ThemeChangedEvent);

                // Picks the watermark for the current theme straight away rather than waiting for
                // a theme change.
                UpdateUnknownViewPicture();
            }

            // The text is updated on every call, including when the existing panel is reused.
            this._cameraNotAvailableLabel.Text = message;

            this._cameraNoAvailablePanel.Visible = true;

            // Runs after the panel is made visible, because the label layout does nothing while
            // the panel is hidden.
            UpdateCameraNotAvailableLayout();
        }

        private void UpdateCameraNotAvailableLayout()
        {
            UpdateCameraNotAvailableLabelLayout();
            UpdateCameraNotAvailableImageLayout();
        }

        private void UpdateCameraNotAvailableLabelLayout()
        {
            // Skips the layout until the panel has been built and is visible.
            if (_cameraNoAvailablePanel != null && _cameraNoAvailablePanel.Visible && _cameraNotAvailableLabel != null)
            {
                _cameraNoAvailablePanel.SuspendLayout();
                _cameraNotAvaiablePictureBox.SuspendLayout();
                _cameraNotAvailableLabel.SuspendLayout();

                _cameraNotAvailableLabel.Location = new Point(0, (int)(_cameraNoAvailablePanel.Height * 0.75));
                _cameraNotAvailableLabel.Width = _cameraNoAvailablePanel.Width;

                using (Graphics g = CreateGraphics())
                {
                    // Measuring with the label's width as the limit wraps the text, so the
                    // returned height is what the wrapped message needs.
                    SizeF size = g.MeasureString(_cameraNotAvailableLabel.Text, _cameraNotAvailableLabel.Font, _cameraNotAvailableLabel.Width);
                    _cameraNotAvailableLabel.Height = (int)size.Height;

                    // When the text is taller than the inset area, the panel is enlarged. For
                    // example, with Height 200 and text height 190, h = -22, Top = max(0, 16-22) =
                    // 0 and Height = min(200, 168+44) = 200. An odd h such as -21 becomes -22,
                    // because the C# remainder takes the dividend's sign.
                    if((int)size.Height>Height-32)
                    {
                        int h = Height - 32 - (int)size.Height;
                        h += h % 2;
                        _cameraNoAvailablePanel.Top = Math.Max(0,16 + h);
                        _cameraNoAvailablePanel.Height = Math.Min(Height,Height- 32 - (h*2));
                    }

                    // If the label would run past the panel's bottom, it is moved up to end at the
                    // bottom, but never above 0. For example, with a 268 panel, top 201 and text
                    // height 80, the new Top is 188.
                    if (size.Height + _cameraNotAvailableLabel.Top > _cameraNoAvailablePanel.Height)
                    {
                        _cameraNotAvailableLabel.Top =  Math.Max( 0,_cameraNoAvailablePanel.Height - (int)size.Height);
                    }
                }

                // Resuming with true applies the pending layout of the panel in one pass.
                _cameraNoAvailablePanel.ResumeLayout(true);
            }
        }

        private void UpdateCameraNotAvailableImageLayout()
        {
            if (_cameraNotAvaiablePictureBox != null)
            {
                Rectangle location = ComputeCameraNotAvaiableImageLayout();

                _cameraNotAvaiablePictureBox.Location = new Point(location.Left, location.Top);
                _cameraNotAvaiablePictureBox.Size = new Size(location.Width, location.Height);
            }
        }

        private Rectangle ComputeCameraNotAvaiableImageLayout()
        {
            // Falls back to the form's own size when the panel does not exist yet.
            int parentWidth = _cameraNoAvailablePanel != null ? _cameraNoAvailablePanel.Width : Width;

            // The watermark is at most 150 pixels per side and never larger than its parent.
            int childWidth = Math.Min(150, parentWidth);
            int leftStart = ComputeStartOfCenteredChild(parentWidth, childWidth);

            int parentHeight = _cameraNoAvailablePanel != null ? _cameraNoAvailablePanel.Height : Height;
            int childHeight = Math.Min(150, parentHeight);
            int topStart = ComputeStartOfCenteredChild(parentHeight, childHeight);

            return new Rectangle(leftStart, topStart, childWidth, childHeight);
        }

        private static int ComputeStartOfCenteredChild(int parentSize, int childSize)
        {
            int start = 0;

            // A child as large as the parent starts at 0. Otherwise the leftover space is halved
            // with integer division, so (368-150)/2 gives 109 and an odd remainder drops one
            // pixel.
            if (parentSize > childSize)
            {
                start = (parentSize - childSize) / 2;
            }

            return start;
        }

        /// <summary>
        /// The picture box and label cover parts of the panel, so they forward their own clicks.
        /// They only raise ClickEvent and DoubleClickEvent, never RightClickEvent.
        /// </summary>
        private void CameraNotAvailablePictureBox_Click(object sender, EventArgs e)
        {
            FireClickEvent(e);
        }

        private void CameraNotAvailablePictureBox_DoubleClick(object sender, EventArgs e)
        {
            FireDoubleClickEvent(e);
        }

        private void CameraNotAvailableLabel_Click(object sender, EventArgs e)
        {
            FireClickEvent(e);
        }

        private void CameraNotAvailableLabel_DoubleClick(object sender, EventArgs e)
        {
            FireDoubleClickEvent(e);
        }

        private void ThemeController_ThemeChangedEvent(object sender, ThemeChangedEventArgs e)
        {
            UpdateUnknownViewPicture();
        }

        private void UpdateUnknownViewPicture()
        {
            if (_cameraNotAvaiablePictureBox != null)
            {
                // Only Dark and Light have a mapping; any other theme leaves the current image
                // unchanged.
                switch (Application.ControllerManager.ThemeController.Theme)
                {
                    case ThemeType.Dark:
                        _cameraNotAvaiablePictureBox.Image = VideoOS.RemoteClient.Application.Controllers.OemResourceController.Instance.UnknownViewItemWatermarkImageDark;
                        break;
                    case ThemeType.Light:
                        _cameraNotAvaiablePictureBox.Image = VideoOS.RemoteClient.Application.Controllers.OemResourceController.Instance.UnknownViewItemWatermarkImageLight;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Hides the camera not available image.
        /// </summary>
        internal void HideCameraNotAvailable()
        {
            // The viewer is shown again, and the not-available panel is only hidden, so a later
            // ShowCameraNotAvailable reuses it.
            this._imageViewerControlPanel.Visible = true;
            if(this._cameraNoAvailablePanel != null)
            {
                this._cameraNoAvailablePanel.Visible = false;
            }
        }

    }
}
