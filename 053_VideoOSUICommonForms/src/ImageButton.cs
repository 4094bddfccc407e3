using System;
using System.Windows.Forms;
using System.Drawing;

namespace VideoOS.UI.Common.Forms
{
    public partial class ImageButton : PictureBox
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ImageButton()
        {
            InitializeComponent();

            MouseEnter += new EventHandler(StatePictureBox_MouseEnter);
            MouseLeave += new EventHandler(StatePictureBox_MouseLeave);
            MouseDown += new MouseEventHandler(StatePictureBox_MouseDown);
            MouseUp += new MouseEventHandler(StatePictureBox_MouseUp);
        }

        /// <summary>
        /// Gets or sets the normal plane image
        /// </summary>
        public Image PlaneImage
        {
            get
            {
                return _planeImage;
            }
            set
            {
                Image oldImage = _planeImage;
                _planeImage = value;
                // The visible image is replaced only when none is shown or the old normal image is
                // shown, so a hover or pressed image stays until the next mouse event.
                if (Image == null || Image == oldImage) Image = _planeImage;
            }
        }

        /// <summary>
        /// Gets or sets a disabled image
        /// </summary>
        public Image DisabledImage
        {
            get { return _disabledImage; }
            set
            {
                Image oldImage = _disabledImage;
                _disabledImage = value;
                // Same rule as PlaneImage, applied to the disabled image while the control is disabled.
                if (!base.Enabled && (Image == null || Image == oldImage)) Image = _disabledImage;
            }
        }

        /// <summary>
        /// Gets or sets the pressed image
        /// </summary>
        public Image ActiveImage
        {
            get
            {
                return _activeImage;
            }
            set
            {
                _activeImage = value;
            }
        }

        /// <summary>
        /// Gets or sets the image used when the cursor is over the control
        /// </summary>
        public Image MouseOverImage
        {
            get
            {
                return _mouseOverImage;
            }
            set
            {
                _mouseOverImage = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control accepts clicks
        /// </summary>
        /// <value>true when the control can be clicked; false otherwise</value>
        public bool Enabled
        {
            get { return base.Enabled; }
            set
            {
                base.Enabled = value;
                // Without a disabled image, the disabled button shows the normal image.
                if (value || _disabledImage == null)
                {
                    Image = _planeImage;
                }
                else
                {
                    Image = _disabledImage;
                }
            }
        }

        private void StatePictureBox_MouseEnter(object sender, EventArgs e)
        {
            // A null MouseOverImage or ActiveImage leaves the button blank until the next state
            // change.
            Image = MouseOverImage;
        }

        private void StatePictureBox_MouseLeave(object sender, EventArgs e)
        {
            Image = PlaneImage;
        }

        private void StatePictureBox_MouseDown(object sender, MouseEventArgs e)
        {
            Image = ActiveImage;
        }

        private void StatePictureBox_MouseUp(object sender, MouseEventArgs e)
        {
            // Only set MouseOverImage if mouse is still clicked inside
            if (e.X>0 && e.X<Width && e.Y>0 && e.Y<Height) Image = MouseOverImage;
            else Image = PlaneImage;
        }
    }
}
