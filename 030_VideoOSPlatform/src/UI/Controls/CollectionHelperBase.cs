/*
 * Watches a collection-valued dependency property on a WPF element and reports its changes to a
 * callback. A helper is created through Initialize before the host loads, stores itself on the
 * host in an attached property, and subscribes to the host's Loaded and Unloaded events. The
 * property's changed callback must be the static CollectionChangedCallback, which finds the helper
 * through that attached property when the whole collection is replaced. While the host is loaded,
 * item-level events of an INotifyCollectionChanged value arrive in HandleCollectionChanged. Every
 * path builds its info through the subclass's CreateCollectionChangedInfo and passes it to
 * RaiseCollectionChanged, which either calls the callback at once or queues it on the dispatcher.
 */
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

namespace VideoOS.Platform.UI.Controls
{
    internal abstract class CollectionHelperBase : ICollectionHelper
    {
        protected readonly FrameworkElement Host;
        protected readonly DependencyProperty DependencyProperty;
        private readonly bool _aggregateCallbackInvocations;
        private bool _pendingCollectionChangedNotification;

        /// <summary>
        /// Links a host element to its helper. The static CollectionChangedCallback has no
        /// instance, so this is how it finds one.
        /// </summary>
        private static readonly DependencyProperty CollectionHelperProperty = DependencyProperty.RegisterAttached("CollectionHelper", typeof(ICollectionHelper), typeof(CollectionHelperBase), new PropertyMetadata(null));

        protected static void SetCollectionHelper(DependencyObject element, ICollectionHelper value)
        {
            element.SetValue(CollectionHelperProperty, value);
        }

        protected static ICollectionHelper GetCollectionHelper(DependencyObject element)
        {
            return (ICollectionHelper)element.GetValue(CollectionHelperProperty);
        }

        /// <summary>
        /// Subclasses turn the raw removed and added items into their own info type;
        /// InvokeCollectionChangedCallback later casts back to that type.
        /// </summary>
        public abstract ICollectionChangedInfo CreateCollectionChangedInfo(CollectionChange change, IEnumerable removedItems, IEnumerable addedItems);

        protected abstract void InvokeCollectionChangedCallback(ICollectionChangedInfo info);

        internal CollectionHelperBase(FrameworkElement host, DependencyProperty dependencyProperty, bool aggregateCallbackInvocations)
        {
            if (null == host) throw new System.ArgumentNullException(nameof(host));
            // A host that is already loaded is rejected because HostOnLoaded would never run for
            // it. Its current collection would then be neither subscribed nor announced.
            if (host.IsLoaded) throw new System.ArgumentException($"Initialize(...) should be called before the {nameof(host)} is loaded", nameof(host));

            if (null == dependencyProperty) throw new System.ArgumentNullException(nameof(dependencyProperty));

            // Compares the MethodInfo of the callback registered for the property's owner type
            // with CollectionChangedCallback. Without this callback, replacing the collection
            // would never reach any helper.
            var propertyChangedCallback = dependencyProperty.GetMetadata(dependencyProperty.OwnerType).PropertyChangedCallback;
            if (null == propertyChangedCallback || propertyChangedCallback.Method != typeof(CollectionHelperBase).GetMethod(nameof(CollectionChangedCallback)))
            {
                throw new System.ArgumentException($"Property changed callback not registered to invoke {GetType().Name}.{nameof(CollectionChangedCallback)}", nameof(dependencyProperty));
            }

            Host = host;
            DependencyProperty = dependencyProperty;
            _aggregateCallbackInvocations = aggregateCallbackInvocations;

            // Initialize keeps no reference to the helper; these subscriptions and the attached
            // property are what keep it reachable for the host's lifetime.
            Host.Loaded += HostOnLoaded;
            Host.Unloaded += HostOnUnloaded;
            SetCollectionHelper(host, this);
        }

        private void HostOnLoaded(object sender, RoutedEventArgs e)
        {
            // Item events are subscribed only while loaded, so an unloaded host's helper is not
            // held by the collection. A non-empty collection is then announced as added; three
            // items give AddedItems of three and an empty RemovedItems.
            var collection = (ICollection)Host.GetValue(DependencyProperty);
            if (null != collection)
            {
                if (collection is INotifyCollectionChanged notifyingCollection) notifyingCollection.CollectionChanged += ((ICollectionHelper)this).HandleCollectionChanged;

                if (collection.Count > 0)
                {
                    ((ICollectionHelper)this).RaiseCollectionChanged(CreateCollectionChangedInfo(CollectionChange.HostLoaded, null, collection));
                }
            }
        }

        private void HostOnUnloaded(object sender, RoutedEventArgs e)
        {
            // Mirrors HostOnLoaded: unsubscribes, then reports every current item as removed with
            // HostUnloaded.
            var collection = (ICollection)Host.GetValue(DependencyProperty);
            if (null != collection)
            {
                if (collection is INotifyCollectionChanged notifyingCollection) notifyingCollection.CollectionChanged -= ((ICollectionHelper)this).HandleCollectionChanged;

                if (collection.Count > 0)
                {
                    ((ICollectionHelper)this).RaiseCollectionChanged(CreateCollectionChangedInfo(CollectionChange.HostUnloaded, collection, null));
                }
            }
        }

        public void HandleCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ICollectionChangedInfo info;

            // Every action forwards OldItems and NewItems unchanged, and a null side becomes an
            // empty list. A Reset event usually carries no items, so both lists may be empty and
            // the callback has to read the property's current collection.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    info = CreateCollectionChangedInfo(CollectionChange.Add, e.OldItems, e.NewItems);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    info = CreateCollectionChangedInfo(CollectionChange.Remove, e.OldItems, e.NewItems);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    info = CreateCollectionChangedInfo(CollectionChange.Replace, e.OldItems, e.NewItems);
                    break;
                case NotifyCollectionChangedAction.Move:
                    info = CreateCollectionChangedInfo(CollectionChange.Move, e.OldItems, e.NewItems);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    info = CreateCollectionChangedInfo(CollectionChange.NewOrResetCollection, e.OldItems, e.NewItems);
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(NotifyCollectionChangedEventArgs.Action), e.Action, null);
            }

            ((ICollectionHelper)this).RaiseCollectionChanged(info);

        }

        public void RaiseCollectionChanged(ICollectionChangedInfo info)
        {
            // With aggregation, only the first call since the last dispatch queues work; later
            // calls made before it runs are not queued. The callback receives the info captured by
            // that first call. Adding three items in a row yields one callback at Normal priority
            // whose AddedItems holds only the first item.
            if (_aggregateCallbackInvocations)
            {
                if (!_pendingCollectionChangedNotification)
                {
                    _pendingCollectionChangedNotification = true;

                    System.Action collectionChangedInvocation = () =>
                    {
                        // The flag is cleared before invoking, so a change raised from inside the
                        // callback queues a fresh dispatch instead of being skipped.
                        _pendingCollectionChangedNotification = false;
                        InvokeCollectionChangedCallback(info);
                    };

                    Host.Dispatcher.BeginInvoke(DispatcherPriority.Normal, collectionChangedInvocation);
                }
            }
            else
            {
                // Without aggregation the callback runs synchronously on the thread that raised
                // the change.
                InvokeCollectionChangedCallback(info);
            }
        }

        /// <summary>
        /// The static changed callback for the watched property, invoked whenever the collection
        /// instance itself is replaced.
        /// </summary>
        public static void CollectionChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var that = (FrameworkElement)d;
            if (null == that)
            {
                return;
            }

            // Values set before initialization, such as a default collection set while the host is
            // being built, are not reported here. HostOnLoaded reports whatever collection is
            // present at load.
            if (!that.IsInitialized)
            {
                return;
            }

            // Null when no helper was created for this element.
            var self = GetCollectionHelper(that);
            if (null == self)
            {
                return;
            }

            if (e.OldValue is INotifyCollectionChanged oldValue) oldValue.CollectionChanged -= self.HandleCollectionChanged;
            // The old value is always unsubscribed, but the new one is subscribed only while
            // loaded. Otherwise HostOnLoaded subscribes it later, and a subscription here as well
            // would double every event.
            if (that.IsLoaded && e.NewValue is INotifyCollectionChanged newValue) newValue.CollectionChanged += self.HandleCollectionChanged;

            // A replacement is reported as NewOrResetCollection, with every old item removed and
            // every new item added. Replacing a two-item list with null gives RemovedItems of two
            // and an empty AddedItems.
            self.RaiseCollectionChanged(self.CreateCollectionChangedInfo(CollectionChange.NewOrResetCollection, (IEnumerable)e.OldValue, (IEnumerable)e.NewValue));
        }
    }

    /// <summary>
    /// Typed variant: the property must hold an ICollection&lt;TItem&gt;, and the callback receives
    /// CollectionChangedInfo&lt;TItem&gt;.
    /// </summary>
    internal class CollectionHelper<TItem> : CollectionHelperBase
    {
        private readonly System.Action<CollectionChangedInfo<TItem>> _collectionChangedCallback;

        private CollectionHelper(FrameworkElement host, DependencyProperty dependencyProperty, System.Action<CollectionChangedInfo<TItem>> collectionChangedCallback, System.Collections.ObjectModel.Collection<TItem> defaultCollection, bool aggregateCallbackInvocations)
            : base(host, dependencyProperty, aggregateCallbackInvocations)
        {
            if (!typeof(System.Collections.Generic.ICollection<TItem>).IsAssignableFrom(dependencyProperty.PropertyType))
            {
                throw new System.ArgumentException($"Must be of type {typeof(System.Collections.Generic.ICollection<TItem>).Name}", nameof(dependencyProperty));
            }

            _collectionChangedCallback = collectionChangedCallback;

            if (defaultCollection != null)
            {
                // SetCurrentValue changes the effective value without replacing its source, so a
                // binding or local value on the property is kept.
                Host.SetCurrentValue(DependencyProperty, defaultCollection);
            }

        }

        public static void Initialize(FrameworkElement host, DependencyProperty dependencyProperty, System.Action<CollectionChangedInfo<TItem>> collectionChangedAction, System.Collections.ObjectModel.Collection<TItem> defaultCollection = null, bool aggregateCallbackInvocations = false)
        {
            new CollectionHelper<TItem>(host, dependencyProperty, collectionChangedAction, defaultCollection, aggregateCallbackInvocations);
        }

        public override ICollectionChangedInfo CreateCollectionChangedInfo(CollectionChange change, IEnumerable removedItems, IEnumerable addedItems)
        {
            // OfType<TItem> drops nulls and items of other types, so a mixed collection reaches
            // the callback with only its TItem items.
            return new CollectionChangedInfo<TItem>(change, removedItems?.OfType<TItem>(), addedItems?.OfType<TItem>());
        }

        protected override void InvokeCollectionChangedCallback(ICollectionChangedInfo info)
        {
            _collectionChangedCallback?.Invoke((CollectionChangedInfo<TItem>)info);
        }
    }

    /// <summary>
    /// Non-generic variant for properties of type ICollection; items reach the callback as objects.
    /// </summary>
    internal class CollectionHelper : CollectionHelperBase
    {
        private readonly System.Action<CollectionChangedInfo> _collectionChangedCallback;

        private CollectionHelper(FrameworkElement host, DependencyProperty dependencyProperty, System.Action<CollectionChangedInfo> collectionChangedCallback, ICollection defaultCollection, bool aggregateCallbackInvocations)
            : base(host, dependencyProperty, aggregateCallbackInvocations)
        {
            if (!typeof(ICollection).IsAssignableFrom(dependencyProperty.PropertyType))
            {
                throw new System.ArgumentException($"Must be of type {nameof(ICollection)}", nameof(dependencyProperty));
            }

            _collectionChangedCallback = collectionChangedCallback;

            if (defaultCollection != null)
            {
                Host.SetCurrentValue(DependencyProperty, defaultCollection);
            }

        }

        public static void Initialize(FrameworkElement host, DependencyProperty dependencyProperty, System.Action<CollectionChangedInfo> collectionChangedAction, ICollection defaultCollection = null, bool aggregateCallbackInvocations = false)
        {
            new CollectionHelper(host, dependencyProperty, collectionChangedAction, defaultCollection, aggregateCallbackInvocations);
        }

        public override ICollectionChangedInfo CreateCollectionChangedInfo(CollectionChange change, IEnumerable removedItems, IEnumerable addedItems)
        {
            return new CollectionChangedInfo(change, removedItems, addedItems);
        }

        protected override void InvokeCollectionChangedCallback(ICollectionChangedInfo info)
        {
            _collectionChangedCallback?.Invoke((CollectionChangedInfo)info);
        }
    }
}
