/*
 * A PictureBox that swaps its displayed Image among three stored images as the mouse enters,
 * leaves, presses and releases. The constructor calls InitializeComponent, which wires the four
 * mouse handlers. Each handler only assigns one stored image to Image. Setting PlaneImage also
 * shows it at once when nothing is displayed yet.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace VideoOS.UI.PlaybackTimeControl
{
    /// <summary>
    /// Picture box that shows a different image when the mouse is over or pressed on it.
    /// </summary>
    public class StatePictureBox : PictureBox
	{
        private Image _planeImage;

        private Image _activeImage;

        private Image _mouseOverImage;
 
		private System.ComponentModel.IContainer components = null;

		public StatePictureBox()
		{
			InitializeComponent();
		}
        /// <summary>
        /// Plane would be draw.
        /// </summary>
        public Image PlaneImage
        {
            get { return _planeImage; }
            set 
            {
                _planeImage = value;
                // Fills only an empty box, so a later PlaneImage change is not seen until the
                // mouse leaves or is released outside.
                if (Image == null )
                {
                    Image = _planeImage;
                }
            }
        }
        /// <summary>
        /// Is draw when mouse click.
        /// </summary>
        public Image ActiveImage
        {
            get { return _activeImage; }
            set { _activeImage = value; }
        }
        /// <summary>
        /// Is draw when mouse on.
        /// </summary>
        public Image MouseOverImage
        {
            get { return _mouseOverImage; }
            set { _mouseOverImage = value; }
        }

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.MouseEnter += new System.EventHandler(this.StatePictureBox_MouseEnter);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.StatePictureBox_MouseUp);
			this.MouseLeave += new System.EventHandler(this.StatePictureBox_MouseLeave);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.StatePictureBox_MouseDown);
		}

        private void StatePictureBox_MouseEnter(object sender, System.EventArgs e)
        {
            Image = MouseOverImage;
        }

        private void StatePictureBox_MouseLeave(object sender, System.EventArgs e)
        {
            Image = PlaneImage;
        }

        private void StatePictureBox_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Image = ActiveImage;
        }

        private void StatePictureBox_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // A release strictly inside the bounds goes back to the hover image. Edges count as
            // outside: with Width 20, X=20 shows PlaneImage.
            if( e.X>0 && e.X < this.Width && e.Y > 0 && e.Y <this.Height )
            {
                Image = MouseOverImage;
                return;
            }
            Image = PlaneImage;
        }
	}
}
