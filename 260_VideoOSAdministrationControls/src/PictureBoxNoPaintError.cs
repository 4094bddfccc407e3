using System;
using System.Windows.Forms;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// Class inheriting of System.Windows.Forms.PictureBox, OnPaint override that ignores paint errors
    /// </summary>
    public class PictureBoxNoPaintError : PictureBox
    {
        private bool _isDisposed;
        /// <summary>
        /// Paints the box, no paint if diposed.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            // Paint requests that arrive after Dispose are skipped.
            if (_isDisposed)
                return;

            // Every exception from the base painting is swallowed, so the control simply draws
            // nothing for that pass.
            try
            {
                base.OnPaint(pe);
            }
            catch(Exception ){}
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The flag is set before base disposal, so paints raised during disposal are skipped
            // as well.
            _isDisposed = true;
            base.Dispose(disposing);
        }
    }
}
