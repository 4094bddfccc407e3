/*
 * View model that pairs a content holder toolbar item with a Visibility value for WPF binding.
 * Each setter stores the value and raises PropertyChanged with the property name, even when the
 * value has not changed.
 */
using System.ComponentModel;
using System.Windows;

namespace VideoOS.RemoteClient.Application.UI.ContentHolderToolbar
{
    public class ContentHolderToolBarItemViewModel : INotifyPropertyChanged
    {
        private Visibility _visibilityInOverflow;
        private VideoOS.RemoteClient.Application.Data.ContentHolderToolbar.ContentHolderToolbarItemBase _toolBarItem;

        public Visibility Visibility
        {
            get { return _visibilityInOverflow; }
            set
            {
                _visibilityInOverflow = value;
                FirePropertyChanged("Visibility");
            }
        }

        public VideoOS.RemoteClient.Application.Data.ContentHolderToolbar.ContentHolderToolbarItemBase ToolBarItem
        {
            get { return _toolBarItem; }
            set
            {
                _toolBarItem = value;
                FirePropertyChanged("ToolBarItem");
            }
        }

        public ContentHolderToolBarItemViewModel(VideoOS.RemoteClient.Application.Data.ContentHolderToolbar.ContentHolderToolbarItemBase toolBarItem)
        {
            // Goes through the setter, but no handler can be attached yet, so nobody sees this
            // first change notification.
            ToolBarItem = toolBarItem;
        }

        void FirePropertyChanged(string propertyName)
        {
            // Skips raising the event when no binding or other listener has subscribed.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
