/*
 * Lets markup flag an element so that, once it is initialized, keyboard focus moves to it, or to
 * its first item container when it is an items control with generated items. Setting the Enabled
 * attached property hooks or unhooks the element's Initialized event. The Initialized handler
 * queues the focus step on the dispatcher instead of running it at once. The focus call itself
 * goes through a replaceable IFocusHelper.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using VideoOS.Administration.WpfControls.Interop;

namespace VideoOS.Administration.WpfControls.Mvvm
{
    public static class InitialFocus
    {
        public static readonly DependencyProperty EnabledProperty =
            DependencyProperty.RegisterAttached(
                "Enabled",
                typeof(bool),
                typeof(InitialFocus),
                new UIPropertyMetadata(false, OnEnabledPropertyChanged));
        /// <summary>
        /// The default helper just calls Focus on the target. The internal setter below lets other
        /// code in the assembly substitute its own IFocusHelper, and later focus requests go
        /// through whichever helper is current.
        /// </summary>
        private static IFocusHelper focusHelperInternal = new FocusHelper();

        internal static IFocusHelper FocusHelperInternal
        {
            get
            {
                return focusHelperInternal;
            }
            set
            {
                focusHelperInternal = value;
            }
        }

        public static bool GetEnabled(DependencyObject obj)
        {
            if (obj == null)
            {
                throw new System.ArgumentNullException("obj");
            }

            return (bool)obj.GetValue(EnabledProperty);
        }

        public static void SetEnabled(DependencyObject obj, bool value)
        {
            if (obj == null)
            {
                throw new System.ArgumentNullException("obj");
            }

            obj.SetValue(EnabledProperty, value);
        }

        /// <summary>
        /// WPF runs this only when the value actually changes, so setting true twice adds one
        /// subscription. In the designer nothing is hooked, and a target that is not a
        /// FrameworkElement is rejected.
        /// </summary>
        private static void OnEnabledPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(d))
            {
                return;
            }

            var fe = d as FrameworkElement;
            if (fe == null)
            {
                throw new System.ArgumentException("The element type is not supported.", "d");
            }

            if ((bool)e.NewValue)
            {
                fe.Initialized += FrameworkElement_Initialized;
            }
            else
            {
                fe.Initialized -= FrameworkElement_Initialized;
            }
        }

        private static void FrameworkElement_Initialized(object sender, System.EventArgs e)
        {
            var fe = sender as FrameworkElement;
            // Queued at Loaded priority so focus is set after initialization finishes and
            // higher-priority dispatcher work has run, which gives an items control the chance to
            // generate its containers.
            fe.Dispatcher.BeginInvoke(new System.Action<UIElement>(SetItemFocus), DispatcherPriority.Loaded, fe);
        }

        private static void SetItemFocus(UIElement uiElement)
        {
            var itemsControl = uiElement as ItemsControl;

            // Falls back to focusing the control itself when it isn't an ItemsControl, its
            // generator hasn't finished, it has no items, or container 0 can't take input.
            if (itemsControl != null && itemsControl.ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated && itemsControl.ItemContainerGenerator.Items.Count > 0)
            {
                var firstItem = itemsControl.ItemContainerGenerator.ContainerFromIndex(0) as IInputElement;

                if (firstItem != null)
                {
                    FocusHelperInternal.SetFocus(firstItem);
                    return;
                }
            }

            FocusHelperInternal.SetFocus(uiElement);
        }

        private class FocusHelper : IFocusHelper
        {
            public bool SetFocus(IInputElement inputElement)
            {
                return inputElement.Focus();
            }
        }
    }
}
