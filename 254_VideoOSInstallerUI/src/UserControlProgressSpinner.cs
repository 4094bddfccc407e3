/*
 * Animates a busy indicator by rotating a spinner resource image on a Windows Forms timer. Start
 * and Stop only switch the timer. Each tick advances the shared _angle by one step and builds a
 * new rotated frame from a fresh copy of the resource. The new frame replaces the picture box
 * image, and the previous frame is disposed.
 */
namespace VideoOS.Installer.UI
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    using Properties;


    public partial class UserControlProgressSpinner : UserControl
    {
        /// <summary>
        /// 18 degrees every 50 ms gives 20 frames per turn, so the spinner makes one full
        /// revolution per second.
        /// </summary>
        private const float AngleStep = 18f;
        private const int AnimateInterval = 50;

        /// <summary>
        /// A Windows Forms timer raises Tick on the UI thread, which lets RotateImage set the
        /// picture box image directly.
        /// </summary>
        private readonly Timer _animateTimer = new Timer();
        private float _angle;

        public UserControlProgressSpinner()
        {
            this.InitializeComponent();

            this._animateTimer.Tick += this._animateTimer_Tick;
            this._animateTimer.Interval = AnimateInterval;
        }

        public void Start()
        {
            this._animateTimer.Start();
        }

        public void Stop()
        {
            this._animateTimer.Stop();
        }

        private void _animateTimer_Tick(object sender, EventArgs e)
        {
            this.RotateSpinner();
        }

        private void RotateSpinner()
        {
            // The angle grows before drawing, so the first frame is at 18 degrees; the 360-degree
            // frame is drawn and the angle is then reset to 0, keeping it between 0 and 360.
            this._angle += AngleStep;
            this.RotateImage(this._angle);
            if (this._angle >= 360)
            {
                this._angle = 0;
            }
        }

        private delegate void RotateSpinnerDelegate();

        private void RotateImage(float angle)
        {
            using (var bitmap = new Bitmap(Resources.spinner_16x16))
            {
                Bitmap rotatedBitmap = null;
                Bitmap unclippedBitmap = null;
                try
                {
                    // Renders the source image bigger with rounded borders to have the rotation cut out corners
                    unclippedBitmap = new Bitmap(bitmap.Width + bitmap.Width / 2, bitmap.Height + bitmap.Height / 2);
                    // For a 16x16 source the canvas is 24x24 and the image is drawn at (4, 4),
                    // leaving a 4-pixel margin; the rotated diagonal (about 22.6 pixels) then fits
                    // inside the canvas.
                    using (var graphics = Graphics.FromImage(unclippedBitmap))
                    {
                        graphics.DrawImageUnscaled(bitmap, bitmap.Width / 4, bitmap.Height / 4, unclippedBitmap.Width, unclippedBitmap.Height);
                    }

                    rotatedBitmap = new Bitmap(unclippedBitmap.Width, unclippedBitmap.Height);
                    using (var graphics = Graphics.FromImage(rotatedBitmap))
                    {
                        // for odd width/height we get into true center only with additional shift
                        var xShift = unclippedBitmap.Width % 2 == 0 ? -1 : 0;
                        var yShift = unclippedBitmap.Height % 2 == 0 ? -1 : 0;
                        // For an even 24-pixel canvas the pivot is (24 - 1) / 2 = 11.5; for an odd
                        // 25-pixel canvas it is 25 / 2 = 12.5.
                        var width = (unclippedBitmap.Width + xShift) / 2f;
                        var height = (unclippedBitmap.Height + yShift) / 2f;

                        // set rotation point
                        graphics.TranslateTransform(width, height);

                        // rotate
                        graphics.RotateTransform(angle);

                        // reset rotation point
                        graphics.TranslateTransform(-width, -height);

                        // draw the image
                        graphics.DrawImage(unclippedBitmap, new Point(0, 0));
                    }

                    // The old image is read first and disposed only after the new one is assigned,
                    // so the picture box never points at a disposed bitmap, and each frame is
                    // released when the next one replaces it.
                    var img = this.pictureBoxSpinner.Image;
                    this.pictureBoxSpinner.Image = rotatedBitmap;
                    if (img != null)
                    {
                        img.Dispose();
                    }
                }
                catch (Exception)
                {
                    // On failure the rotated bitmap is disposed before the exception is rethrown
                    // to the timer caller.
                    rotatedBitmap?.Dispose();
                    throw;
                }
                finally
                {
                    bitmap.Dispose();
                    unclippedBitmap.Dispose();
                }
            }
        }
    }
}
