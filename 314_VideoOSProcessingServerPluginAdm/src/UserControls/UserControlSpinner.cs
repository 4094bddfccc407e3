/*
 * Animates a busy indicator by drawing a rotated copy of an embedded spinner image into a picture
 * box on each timer tick. Start and Stop only switch the timer on and off. Each tick advances the
 * angle by 18 degrees, so a full turn takes 20 ticks, or one second at the 50 ms interval. Each
 * frame reloads the resource, pads it onto a canvas 1.5 times its size, and rotates it about the
 * centre. It then swaps the new frame into the picture box and disposes the frame it replaced.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace VideoOS.ProcessingServer.Plugin.Admin.WarningWizardPage.UserControls
{
    public class UserControlSpinner : UserControl
    {
        #region Variables
        /// <summary>
        /// The Windows Forms timer raises Tick on the UI thread, so RotateImage can assign the
        /// picture box image directly.
        /// </summary>
        private readonly Timer _animateTimer = new Timer();
        private const float AngleStep = 18f;
        private const int AnimateIntervalInMs = 50;
        /// <summary>
        /// Current rotation in degrees: 18, 36, … 360, then back to 0.
        /// </summary>
        private float _angle;
        
        #endregion

        #region Constructors

        public UserControlSpinner()
        {
            InitializeComponent();

            _animateTimer.Tick += _animateTimer_Tick;
            _animateTimer.Interval = AnimateIntervalInMs;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Starts spinning spinner
        /// </summary>
        public void Start()
        {
            _animateTimer.Start();
        }

        /// <summary>
        /// Stops spinning spinner
        /// </summary>
        public void Stop()
        {
            _animateTimer.Stop();
        }
        #endregion

        #region private Methods

        private void _animateTimer_Tick(object sender, EventArgs e)
        {
            RotateSpinner();
        }

        private delegate void RotateSpinnerDelegate();

        /// <summary>
        /// Rotates spinning spinner
        /// </summary>
        private void RotateSpinner()
        {
            // The angle is drawn before it wraps, so the 360 frame is shown (it looks like 0), and
            // the next tick draws 18 again.
            _angle += AngleStep;
            RotateImage(_angle);
            if (_angle >= 360)
            {
                _angle = 0;
            }
        }
        private void RotateImage(float angle)
        {
            Bitmap bitmapCurrentRotation = new Bitmap(Properties.Resources.spinner_16x16);
            Bitmap resizedBitmap = null;
            Bitmap rotatedBitmap = null;

            try
            {
                // Pads by half the size, e.g. 16 + 8 = 24 pixels, so the corners of a rotated
                // 16-pixel square (diagonal about 22.6) stay inside the canvas.
                resizedBitmap = new Bitmap(bitmapCurrentRotation.Width + (bitmapCurrentRotation.Width / 2), bitmapCurrentRotation.Height + (bitmapCurrentRotation.Height / 2));

                using (Graphics g = Graphics.FromImage(resizedBitmap))
                {
                    // An offset of a quarter of the size (4 for 16) centres the source on the
                    // padded canvas, since (24 - 16) / 2 = 4.
                    g.DrawImageUnscaled(bitmapCurrentRotation, bitmapCurrentRotation.Width / 4, bitmapCurrentRotation.Height / 4, resizedBitmap.Width, resizedBitmap.Height);

                }

                rotatedBitmap = new Bitmap(resizedBitmap.Width, resizedBitmap.Height);

                using (Graphics g = Graphics.FromImage(rotatedBitmap))
                {
                    // For an even canvas the pivot moves back by one pixel before halving, e.g.
                    // width 24 gives (24 - 1) / 2 = 11.5, while an odd width 25 gives 12.5.
                    int shiftPixelX = resizedBitmap.Width % 2 == 0 ? -1 : 0;
                    int shiftPixelY = resizedBitmap.Height % 2 == 0 ? -1 : 0;
                    float widthToRotate = (resizedBitmap.Width + shiftPixelX) / 2f;
                    float heightToRotate = (resizedBitmap.Height + shiftPixelY) / 2f;
                    // The translate, rotate, translate-back sequence turns the drawing about the
                    // pivot instead of about the top-left corner.
                    g.TranslateTransform(widthToRotate, heightToRotate);
                    g.RotateTransform(angle);
                    g.TranslateTransform(-widthToRotate, -heightToRotate);
                    g.DrawImage(resizedBitmap, new Point(0, 0));
                }
                // The new frame is assigned before the old one is disposed, so the picture box
                // never holds a disposed image.
                Image oldImage = pictureBoxSpinner.Image;
                pictureBoxSpinner.Image = rotatedBitmap;
                oldImage?.Dispose();
            }
            catch (Exception exception)
            {
                // On failure, the half-built frame is released here, because it was never handed
                // to the picture box.
                Installer.Logging.LogManager.Write($"Error at {nameof(UserControlSpinner)} - {nameof(RotateImage)} - message:{exception.Message}", exception.StackTrace ?? "", System.Diagnostics.TraceEventType.Error);
                rotatedBitmap?.Dispose();
                throw;
            }
            finally
            {
                // The source and padded bitmaps are intermediates owned by this method; on success
                // the rotated bitmap belongs to the picture box.
                bitmapCurrentRotation.Dispose();
                resizedBitmap?.Dispose();
            }
        }

        /// <summary>
        /// Releases managed and unmanaged resources.
        /// </summary>
        /// <param name="disposing"><see langword="true"/> to release both managed and unmanaged resources; <see langword="false"/> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion

        #region InitializeComponent

        private IContainer components;
        private PictureBox pictureBoxSpinner;
        /// <summary>
        /// A single picture box fills the 25x25 control and centres its image, so the padded frames
        /// stay centred as they rotate.
        /// </summary>
        private void InitializeComponent()
        {
            pictureBoxSpinner = new PictureBox();
            ((ISupportInitialize)(pictureBoxSpinner)).BeginInit();
            SuspendLayout();
            // 
            // pictureBoxSpinner
            // 
            pictureBoxSpinner.BackColor = Color.Transparent;
            pictureBoxSpinner.Dock = DockStyle.Fill;
            pictureBoxSpinner.Location = new Point(0, 0);
            pictureBoxSpinner.Margin = new Padding(0);
            pictureBoxSpinner.Name = "pictureBoxSpinner";
            pictureBoxSpinner.Size = new Size(25, 25);
            pictureBoxSpinner.SizeMode = PictureBoxSizeMode.CenterImage;
            pictureBoxSpinner.TabIndex = 0;
            pictureBoxSpinner.TabStop = false;
            // 
            // UserControlProgressSpinner
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.Transparent;
            Controls.Add(pictureBoxSpinner);
            Name = "UserControlProgressSpinner";
            Size = new Size(25, 25);
            ((ISupportInitialize)(pictureBoxSpinner)).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
