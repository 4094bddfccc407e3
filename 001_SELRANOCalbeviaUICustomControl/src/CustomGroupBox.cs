using System;
using System.Drawing;
using System.Windows.Forms;

namespace SELRANO.Calbevia.UI.CustomControl
{
    /// <summary>
    /// A panel with a title header that collapses to its header and opens to MaximizedSized. When
    /// Minimizable, the header's button toggles it; when allowResizeGroup, the user drags its
    /// bottom edge to change its height.
    /// </summary>
    public class CustomGroupBox : Panel
    {
        private const int HeaderHeight = 24;
        private const int ResizeBorder = 5;

        private readonly Panel header;
        private readonly Label lblTitle;
        private readonly Button btnMinMax;
        private bool isMaximized = true;
        private Size maximizedSized;
        private bool minimizable = true;
        private bool resizing;

        /// <summary>
        /// Lets the user drag the bottom edge to resize the group while it is maximized.
        /// </summary>
        public bool allowResizeGroup = false;

        public CustomGroupBox()
        {
            header = new Panel { Dock = DockStyle.Top, Height = HeaderHeight, BackgroundImage = Properties.Resources.GroupBox_Header, BackgroundImageLayout = ImageLayout.Stretch };
            lblTitle = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft, BackColor = Color.Transparent, ForeColor = Color.White };
            btnMinMax = new Button { Dock = DockStyle.Right, Width = HeaderHeight, FlatStyle = FlatStyle.Flat, BackgroundImageLayout = ImageLayout.Stretch, BackColor = Color.Transparent };
            btnMinMax.FlatAppearance.BorderSize = 0;
            btnMinMax.Click += (s, e) => IsMaximized = !IsMaximized;
            header.Controls.Add(lblTitle);
            header.Controls.Add(btnMinMax);
            Controls.Add(header);
            UpdateButtonImage();
        }

        public string SetTitleText
        {
            get { return lblTitle.Text; }
            set { lblTitle.Text = value; }
        }

        public bool Minimizable
        {
            get { return minimizable; }
            set { minimizable = value; btnMinMax.Visible = value; }
        }

        /// <summary>
        /// The size the group takes when it is maximized.
        /// </summary>
        public Size MaximizedSized
        {
            get { return maximizedSized; }
            set { maximizedSized = value; }
        }

        /// <summary>
        /// Maximized, the group takes MaximizedSized (when one is set); otherwise only its header
        /// shows.
        /// </summary>
        public bool IsMaximized
        {
            get { return isMaximized; }
            set
            {
                isMaximized = value;
                if (value)
                {
                    if (!maximizedSized.IsEmpty)
                    {
                        Size = maximizedSized;
                    }
                }
                else
                {
                    Height = HeaderHeight;
                }
                UpdateButtonImage();
            }
        }

        private void UpdateButtonImage()
        {
            btnMinMax.BackgroundImage = isMaximized ? Properties.Resources.GroupBox_Btn_Min_inactive : Properties.Resources.GroupBox_Btn_Max_inactive;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            resizing = allowResizeGroup && isMaximized && e.Y >= Height - ResizeBorder;
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (resizing)
            {
                Height = Math.Max(HeaderHeight, e.Y);
            }
            Cursor = allowResizeGroup && isMaximized && e.Y >= Height - ResizeBorder ? Cursors.SizeNS : Cursors.Default;
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            resizing = false;
            base.OnMouseUp(e);
        }
    }
}
