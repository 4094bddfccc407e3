/*
 * A picture box that switches among six images according to a checked flag and the mouse: plain,
 * active and mouse-over variants for the unchecked state, and a pressed set for the checked state.
 * Mouse handlers wired in InitializeComponent choose the image on enter, leave, down and up. The
 * checked flag changes only through IsChecked, never through clicks, and its setter refreshes the
 * image through UpdateState.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace VideoOS.UI.PlaybackTimeControl
{
    /// <summary>
    /// Allow two states: On, Off as with a toogle button. 
    /// </summary>
    public class ToogleStatePictureBox : PictureBox
    {
        /// <summary>
        /// Unchecked images: plain at rest, active while the button is held, mouse-over while
        /// hovered; the three Pressed fields are the checked-state counterparts.
        /// </summary>
        Image _planeImage;
        Image _activeImage;
        Image _mouseOverImage;
        Image _planeImagePressed;
        Image _activeImagePressed;
        Image _mouseOverImagePressed;

        bool _isChecked = false;

        #region Properties

        public Image PlaneImage { 
            get
            {
                return _planeImage;
            }
            set
            {
                _planeImage = value;
                // Shows the plain image only when nothing is displayed yet, so setting it later
                // does not replace a hover or checked image already on screen.
                if (Image == null)
                {
                    Image = _planeImage;
                }
            }
        }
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
        public Image PlaneImagePressed
        {
            get
            {
                return _planeImagePressed;
            }
            set
            {
                _planeImagePressed = value;
            }
        }
        public Image ActiveImagePressed
        {
            get
            {
                return _activeImagePressed;
            }
            set
            {
                _activeImagePressed = value;
            }
        }
        public Image MouseOverImagePressed
        {
            get
            {
                return _mouseOverImagePressed;
            }
            set
            {
                _mouseOverImagePressed = value;
            }
        }

        public bool IsChecked
        {
            get
            {
                return _isChecked;
            }
            // Setting the flag shows the plain variant for the new state at once, even while the
            // pointer is over the control; if that variant is unset, the box goes blank.
            set
            {
                _isChecked = value;
                UpdateState();
            }
        }
        #endregion

        /// <summary>
        /// Update Image to correct verision 
        /// </summary>
        void UpdateState()
        {
            if (_isChecked)
                Image = PlaneImagePressed;
            else
                Image = PlaneImage;
        }

        #region Main forms metods

        private System.ComponentModel.IContainer components = null;

        public ToogleStatePictureBox()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.MouseEnter += new EventHandler(StatePictureBox_MouseEnter);
            this.MouseUp += new MouseEventHandler(StatePictureBox_MouseUp);
            this.MouseLeave += new EventHandler(StatePictureBox_MouseLeave);
            this.MouseDown += new MouseEventHandler(StatePictureBox_MouseDown);
        }

        void StatePictureBox_MouseEnter(object sender, EventArgs e)
        {
            // Shows the hover image for the current checked state.
            if (_isChecked)
                Image = MouseOverImagePressed;
            else
                Image = MouseOverImage;
        }

        void StatePictureBox_MouseLeave(object sender, EventArgs e)
        {
            if (_isChecked)
                Image = PlaneImagePressed;
            else
                Image = PlaneImage;
        }

        void StatePictureBox_MouseDown(object sender, MouseEventArgs e)
        {
            // Shows the held-down image, which stays until MouseUp or MouseLeave replaces it.
            if (_isChecked)
                Image = ActiveImagePressed;
            else
                Image = ActiveImage;
        }
        void StatePictureBox_MouseUp(object sender, MouseEventArgs e)
        {
            // Test if mouse is still over us

            if (e.X > 0 && e.X < Width && e.Y > 0 && e.Y < Height)
            {
                // The bounds test is strict: a release on column or row 0, or outside the control,
                // shows the plain image rather than the hover image; for example, X = 0 counts as
                // outside.
                if (_isChecked)
                    Image = MouseOverImagePressed;
                else
                    Image = MouseOverImage;
            }
            else
            {
                if (_isChecked)
                    Image = PlaneImagePressed;
                else
                    Image = PlaneImage;
            }
        }
        #endregion
    }
}
