/*
 * Attached properties that drive the sorting of an ItemsControl's Items view from XAML. Setting
 * SortOrder replaces the view's sort descriptions in one deferred refresh and records the order in
 * an attached SortContext. Attaching a SortContext that already holds a last order applies that
 * order again through SortOrder, so the control reuses the sort chosen earlier in that context.
 * DefaultSortOrder is only stored.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using VideoOS.Common.Integration.Extensions;

namespace VideoOS.Administration.WpfControls.Mvvm.Sort
{
    /// <summary>
    /// The sort attached properties.
    /// </summary>
    public static class SortProperties
    {
        /// <summary>
        /// Context for saving and using last sordering 
        /// </summary>
        public static readonly DependencyProperty SortContext = DependencyProperty.RegisterAttached(
                "ContextId",
                typeof(object),
                typeof(SortProperties),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.NotDataBindable, OnSortContextChanged));

        public static void SetSortOrder(ItemsControl element, SortBase value)
        {
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            element.SetValue(SortOrderProperty, value);
        }

        public static SortBase GetSortOrder(ItemsControl element)
        {
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            return (SortBase) element.GetValue(SortOrderProperty);
        }

        /// <summary>
        /// Current order in <see cref="ItemsControl"/>
        /// </summary>
        public static readonly DependencyProperty SortOrderProperty = DependencyProperty.RegisterAttached(
                "SortOrder",
                typeof(SortBase),
                typeof(SortProperties),
                new PropertyMetadata(null, OnSortOrderChanged));

        public static void SetDefaultSortOrder(ItemsControl element, SortBase value)
        {
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            element.SetValue(DefaultSortOrderProperty, value);
        }

        public static SortBase GetDefaultSortOrder(ItemsControl element)
        {
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            return (SortBase) element.GetValue(DefaultSortOrderProperty);
        }


        /// <summary>
        /// Default order of sorting in <see cref="ItemsControl"/>
        /// </summary>
        public static readonly DependencyProperty DefaultSortOrderProperty = DependencyProperty.RegisterAttached(
                "DefaultSortOrder",
                typeof(SortBase),
                typeof(SortProperties));

        private static void OnSortOrderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var newOrder = (SortBase) e.NewValue;
            var itemsControl = (ItemsControl)d;
            var view = itemsControl.Items;

            // Controls whose view is missing or can't sort ignore the new order.
            if (view == null || !view.CanSort)
            {
                return;
            }

            // Skips when the view already sorts this way, which also leaves the context's LastSort
            // unchanged.
            if (newOrder != null && newOrder.IsEquivalentOf(view.SortDescriptions))
            {
                return;
            }
            SortContext context = (SortContext)GetSortContext(itemsControl);
            if (context != null)
            {
                // A null new order clears LastSort, so attaching this context later won't restore
                // anything.
                context.LastSort = newOrder;
            }
            
            // DeferRefresh holds back the refresh until disposal, so clearing and adding
            // descriptions re-sorts the items once rather than after each change.
            using (view.DeferRefresh())
            {
                view.SortDescriptions.Clear();
                // A null order leaves the view unsorted after the clear.
                if (newOrder != null)
                {
                    view.SortDescriptions.AddRange(newOrder.SortDescriptions);
                }
            }
        }
        
        public static void SetSortContext(ItemsControl element, object value)
        {
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }
            element.SetValue(SortContext, value);
        }

        public static object GetSortContext(ItemsControl element)
        {
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            return element.GetValue(SortContext);
        }
        
        private static void OnSortContextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var itemsControl = (ItemsControl) d;
            
            // Clearing the context leaves the current sort in place.
            if (e.NewValue == null)
            {
                return;
            }

            SortContext context = (SortContext) e.NewValue;

            if (context.LastSort != null)
            {
                // Goes through SetSortOrder so that OnSortOrderChanged applies the order; that
                // callback then writes the same order back to LastSort.
                SetSortOrder(itemsControl, context.LastSort);
                return;
            }
        }

    }
}
