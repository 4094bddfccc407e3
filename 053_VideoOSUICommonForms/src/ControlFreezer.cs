/*
 * Hides repaints of a control by laying a screenshot of its client area over it until unfrozen.
 * Freeze copies the visible pixels into a bitmap in an auto-sized picture box and puts it in front
 * of the control's children. Calls are counted: only the first Freeze builds the overlay, and only
 * the Unfreeze that brings the count to zero removes and disposes it. Dispose forces that final
 * Unfreeze.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace VideoOS.UI.Common.Forms
{
    /// <summary>
    /// Freezes and unfreezes a control, preventing it from repainting itself and its children.
    /// </summary>	
    public sealed class ControlFreezer : IDisposable
    {
        #region === FIELDS ===
        private Control _control;
        private PictureBoxEx _pictureBox;
        /// <summary>
        /// Nesting depth: Freeze twice and Unfreeze(false) once leaves 1, so the overlay stays;
        /// Unfreeze(true) drops it to 0 at once.
        /// </summary>
        private int _freezeCount = 0;
        #endregion

        #region === CONSTRUCTOR ===
        public ControlFreezer(Control control, bool freezeIt)
        {
            _control = control;
            if (freezeIt)
            {
                Freeze();
            }
        }
        #endregion

        #region === IMPLEMENTATION ===

        public void Freeze()
        {
            // Nested calls only raise the count; the overlay from the first call keeps covering
            // the control.
            if (++_freezeCount > 1)
            {
                return;
            }

            _pictureBox = new PictureBoxEx();
            _pictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
            using (Graphics g = _control.CreateGraphics())
            {
                Rectangle rect = _control.ClientRectangle;
                // With a zero-size client area no bitmap is made and the empty picture box is
                // never added.
                if (rect.Width > 0 && rect.Height > 0)
                {
                    _pictureBox.Image = new Bitmap(rect.Width, rect.Height, g);
                    try
                    {
                        using (Graphics g2 = Graphics.FromImage(_pictureBox.Image))
                        {
                            // CopyFromScreen reads whatever is on screen at the control's
                            // position, including windows overlapping it.
                            g2.CopyFromScreen(_control.PointToScreen(new Point(rect.Left, rect.Top)), new Point(0, 0),
                                        new Size(rect.Width, rect.Height));
                        }

                        _control.Controls.Add(_pictureBox);
                        _pictureBox.BringToFront();
                        // Subscribed after the image is set, so only later resizes hide the
                        // overlay rather than show the snapshot at another size.
                        _pictureBox.SizeChanged += new EventHandler(_pictureBox_SizeChanged);
                        _pictureBox.Update();
                    }
                    catch (Win32Exception)
                    {
                        // If the screen copy fails, the bitmap is dropped and the box is not
                        // added, so the control repaints visibly.
                        _pictureBox.Image.Dispose();
                        _pictureBox.Image = null;
                    }
                }
            }
        }

        void _pictureBox_SizeChanged(object sender, EventArgs e)
        {
            _pictureBox.Hide();
        }

        public void Unfreeze(bool force)
        {
            if (_freezeCount == 0)
            {
                return;
            }

            // Unfreeze with no freeze pending is ignored above, so the count never goes below
            // zero.
            _freezeCount--;

            if (force)
            {
                _freezeCount = 0;
            }

            if (_freezeCount > 0)
            {
                return;
            }

            _control.Controls.Remove(_pictureBox);
            _pictureBox.Dispose();
            _pictureBox = null;
        }

        /// <summary>Indicates if the control is still frozen,</summary>
        public bool IsFrozen
        {
            get{return _freezeCount > 0;}
        }

        public void Dispose()
        {
            // Force clears every nested freeze, so disposing always uncovers the control.
            Unfreeze(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region === PictureBoxEx Class ===
        class PictureBoxEx : PictureBox
        {
            public PictureBoxEx()
            {
                SetStyle(ControlStyles.UserPaint, true);
                SetStyle(ControlStyles.AllPaintingInWmPaint, true);
                SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            }
        }
        #endregion
    }
}
