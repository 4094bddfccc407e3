using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Base for the descriptions of what a <see cref="VideoOSIcon"/> shows: a bitmap, a URI, a
    /// resource, one or more paths, or a built-in icon. A change of a property is announced, so an
    /// icon that shows the source updates.
    /// </summary>
    public abstract class VideoOSIconSourceBase : INotifyPropertyChanged
    {
        internal VideoOSIconSourceBase()
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
