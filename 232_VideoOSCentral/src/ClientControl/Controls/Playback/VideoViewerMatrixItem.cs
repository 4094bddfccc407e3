using System.Drawing;

namespace VideoOS.Central.ClientControl.Controls.Playback
{
    /// <summary>
    /// A VideoViewer int a MatrixView.
    /// </summary>
    class VideoViewerMatrixItem : VideoViewer, IMatrixItemConnecter, IMatrixViewItem
    {
        private MatrixView _parent;
        /// <summary>
        /// Gets or sets the MatrixView that this VideoViewer is put in.
        /// </summary>
        public MatrixView MatrixView 
        {
            get
            {
                return _parent;
            }
            set
            {
                _parent = value;
            }
        }
        /// <summary>
        /// Returns true if this VideoViewer is maximized.
        /// </summary>
        public bool IsMaximized
        {
            get
            {
                // Needs MatrixView to be set; with no parent this throws instead of returning
                // false.
                return MatrixView.MaximizedViewItem == this;
            }
        }
        /// <summary>
        /// Maximizes this view item in the matrix
        /// </summary>
        public void Maximize()
        {
            // Maximize and Restore use the same MatrixView call, with the flag choosing between
            // maximizing and restoring this item.
            MatrixView.Maximize(this, true);
        }
        /// <summary>
        /// Restores this view item in the matrix
        /// </summary>
        public void Restore()
        {
            MatrixView.Maximize(this, false);
        }

        /// <summary>
        /// The explicit interface members expose the control's own size and location to the matrix
        /// layout.
        /// </summary>
        Size IMatrixViewItem.Size
        {
            get
            {
                return this.Size;
            }
        }

        Point IMatrixViewItem.Location
        {
            get
            {
                return this.Location;
            }
        }
    }
}
