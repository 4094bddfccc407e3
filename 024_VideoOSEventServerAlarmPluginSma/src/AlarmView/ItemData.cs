/*
 * View-model node for a WPF tree of filter and folder items. It raises PropertyChanged for
 * expansion, selection, header and sub-item changes, holds its icon in a dependency property, and
 * passes theme changes down through its children.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.ComponentModel;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    public class ItemData : DependencyObject, INotifyPropertyChanged
    {
        public ItemData()
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        bool _isSelected;
        public bool _isExpanded;
        private string _header = "";

        /// <summary>
        /// Virtual so subclasses can react to expansion; each set raises PropertyChanged, even when
        /// the value is the same.
        /// </summary>
        public virtual bool IsExpanded
        {
            get { return _isExpanded; }
            set { _isExpanded = value; NotifyPropertyChanged("IsExpanded"); }
        }

        // This is needed for the WPF Expander.
        public string Header
        {
            get { return _header; }
            set { _header = value; NotifyPropertyChanged("Header"); }
        }

        public virtual bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; NotifyPropertyChanged("IsSelected"); }
        }

        /// <summary>
        /// Registered under the name "Image", matching the CLR property below, so bindings and
        /// styles can address it as Image.
        /// </summary>
        public static readonly DependencyProperty ImageSourceProperty =
            DependencyProperty.Register("Image", typeof(ImageSource), typeof(ItemData));

        public ImageSource Image
        {
            get { return (ImageSource)GetValue(ImageSourceProperty); }
            set { SetValue(ImageSourceProperty, value); }
        }

        protected List<ItemData> _subItems = new List<ItemData>();
        /// <summary>
        /// Only replacing the list raises a change notification; adding to or removing from it
        /// raises none, since List&lt;T&gt; does not notify.
        /// </summary>
        public List<ItemData> SubItems
        {
            get { return _subItems; }
            internal set { _subItems = value; NotifyPropertyChanged("SubItems"); }
        }

        /// <summary>
        /// Recursive theme change
        /// </summary>
        public virtual void ThemeChange()
        {
            foreach (ItemData subItem in _subItems)
            {
                subItem.ThemeChange();
            }
        }

        /// <summary>
        /// Loads a bitmap from the resource dictionary and freezes the image.
        /// Freezing of the image helps with performance and memory consumption when
        /// images are used in multiple places.
        /// </summary>
        protected BitmapImage LoadBitmap(string name)
        {
            // Builds a pack URI into the plugin assembly's Resources/Icons folder, so name is a
            // file name relative to that folder.
            var uri = new System.Uri("pack://application:,,,/VideoOS.EventServer.AlarmPlugin.SmartClient;component/Resources/Icons/" + name);

            BitmapImage bi = new BitmapImage();
            bi.BeginInit();
            // OnLoad reads the whole image during EndInit, so the source can be released
            // afterwards and the frozen image has all its pixels.
            bi.CacheOption = BitmapCacheOption.OnLoad;
            bi.UriSource = uri;
            bi.EndInit();
            // A frozen bitmap can no longer be changed and can be used from threads other than the
            // one that created it.
            bi.Freeze();

            return bi;
        }
    }
}
