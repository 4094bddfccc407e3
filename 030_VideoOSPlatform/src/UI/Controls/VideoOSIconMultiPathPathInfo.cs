using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Media;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// One path of a <see cref="VideoOSIconMultiPathSource"/>: its geometry and, optionally, its own
    /// fill. Without a fill the path takes the icon's foreground.
    /// </summary>
    public sealed class VideoOSIconMultiPathPathInfo : INotifyPropertyChanged
    {
        private Geometry __data;
        private Brush __fill;

        public Geometry Data
        {
            get => __data;
            set
            {
                if (!ReferenceEquals(__data, value))
                {
                    __data = value;
                    OnPropertyChanged();
                }
            }
        }

        public Brush Fill
        {
            get => __fill;
            set
            {
                if (!ReferenceEquals(__fill, value))
                {
                    __fill = value;
                    OnPropertyChanged();
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
