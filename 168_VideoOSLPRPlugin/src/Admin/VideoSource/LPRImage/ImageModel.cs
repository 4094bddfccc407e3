/*
 * Wraps a WPF bitmap with a flag that says whether the user may ask to delete it, and raises
 * change notification for that flag so that bound UI can follow it.
 */
using System.ComponentModel;
using System.Windows.Media.Imaging;

namespace VideoOS.LPR.Plugin.Admin.VideoSource.LPRImage
{
    public class ImageModel : INotifyPropertyChanged
    {
        public ImageModel(BitmapImage image)
        {
            Image = image;
        }

        public BitmapImage Image { get; private set; }

        public bool CanUserRequestDelete
        {
            get
            {
                return __canUserRequestDelete;
            }
            set
            {
                // The event is raised only on a real change, so setting the same value twice sends
                // one notification.
                if (__canUserRequestDelete != value)
                {
                    __canUserRequestDelete = value;
                    PropertyChanged(this, new PropertyChangedEventArgs("CanUserRequestDelete"));
                }
            }
        }

        private bool __canUserRequestDelete;

        /// <summary>
        /// The empty delegate lets the setter raise the event with no null check when nobody has
        /// subscribed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };
    }
}
