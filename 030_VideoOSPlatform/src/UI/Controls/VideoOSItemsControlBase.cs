/*
 * Generic base for controls that expose a Collection<TItem> ItemsSource dependency property. The
 * constructor registers the property with CollectionHelper, passing an empty ObservableCollection
 * and a callback, and each change reported through that callback calls the derived class's
 * ItemsSourceChanged.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.Platform.UI.Controls
{
    public abstract class VideoOSItemsControlBase<TItem> : Control
    {
        #region Fields

        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(Collection<TItem>), typeof(VideoOSItemsControlBase<TItem>), new PropertyMetadata(null, CollectionHelper<TItem>.CollectionChangedCallback));

        #endregion Fields

        #region Properties

        public Collection<TItem> ItemsSource
        {
            get { return (Collection<TItem>)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        #endregion Properties

        #region Constructors

        internal VideoOSItemsControlBase()
        {
            // The change details are discarded by the lambda, so derived classes must read
            // ItemsSource again in full.
            CollectionHelper<TItem>.Initialize(this, ItemsSourceProperty, collectionChangedInfo => ItemsSourceChanged(), new ObservableCollection<TItem>(), false);
        }

        #endregion Constructors
        
        #region Methods

        internal abstract void ItemsSourceChanged();

        #endregion Methods
    }
}
