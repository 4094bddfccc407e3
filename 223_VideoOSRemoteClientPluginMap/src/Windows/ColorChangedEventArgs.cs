using System;
using System.Windows.Media;

namespace VideoOS.RemoteClient.Plugin.Map.Windows
{
    /// <summary>
    /// Event args for when a color has been selected.
    /// </summary>
    internal class ColorChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Only solid colors are carried; gradient selections cannot be represented by these args.
        /// </summary>
        private SolidColorBrush _selectedColor;

        public SolidColorBrush Brush
        {
            get { return _selectedColor; }
        }


        public ColorChangedEventArgs(SolidColorBrush newBrush)
        {
            _selectedColor = newBrush;
        }
    }
}
