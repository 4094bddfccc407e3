using System.Windows;
using VideoOS.RemoteClient.Application.UI.Panels.ViewModels;
using VideoOS.UI.Common.WPF.Utils.RightToLeft;
using VideoOS.UI.Common.Utils;

namespace VideoOS.RemoteClient.Application.UI.Panels.Views
{
    /// <summary>
    /// Attached properties that identifies the the panel properties for a view.
    /// <para>For example: Title, ImageSource.</para>
    /// </summary>
    public static class PanelViewProperties
    {
        /// <summary>
        /// Defines the Title attached dependency property, which is used to identify the title of a view.
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.RegisterAttached(
            "Title",
            typeof(string),
            typeof(PanelViewProperties),
            new FrameworkPropertyMetadata(null, TitlePropertyChanged));

        /// <summary>
        /// Gets the Title attached dependency property of the given instance.
        /// </summary>
        /// <param name="instance">The instance of <see cref="DependencyObject"/> where the attached property is accessed.</param>
        public static string GetTitle(DependencyObject instance)
        {
            return (string)instance.GetValue(TitleProperty);
        }

        /// <summary>
        /// Sets the Title attached dependency property of the given instance.
        /// </summary>
        /// <param name="instance">The instance of <see cref="DependencyObject"/> where the attached property is accessed.</param>
        /// <param name="value">The value we want to set the dependency property to.</param>
        public static void SetTitle(DependencyObject instance, string value)
        {
            instance.SetValue(TitleProperty, value);
        }

        private static void TitlePropertyChanged(DependencyObject instance, DependencyPropertyChangedEventArgs e)
        {
            // The context is an inherited property, so a view nested anywhere below a panel that
            // is marked as the context finds that panel here.
            FrameworkElement panelPropertiesContext = GetPanelPropertiesContext(instance);
            // The value is copied up only when the view is not the context itself, which stops the
            // context from setting its own value again and again.
            if (panelPropertiesContext != null && panelPropertiesContext != instance)
            {
                panelPropertiesContext.SetValue(TitleProperty, e.NewValue);
            }
            // The view is marked so that, if it gains a context later,
            // PanelPropertiesContextPropertyChanged pushes the values it already has.
            SetArePanelPropertiesSet(instance, true);
        }

        /// <summary>
        /// Defines the ImageSourceKey attached dependency property, which is used to identify the image source key of a view.
        /// </summary>
        public static readonly DependencyProperty ImageSourceKeyProperty = DependencyProperty.RegisterAttached(
            "ImageSourceKey",
            typeof(string),
            typeof(PanelViewProperties),
            new FrameworkPropertyMetadata(null, ImageSourceKeyPropertyChanged));

        /// <summary>
        /// Gets the ImageSourceKey attached dependency property of the given instance.
        /// </summary>
        /// <param name="instance">The instance of <see cref="DependencyObject"/> where the attached property is accessed.</param>
        public static string GetImageSourceKey(DependencyObject instance)
        {
            return (string)instance.GetValue(ImageSourceKeyProperty);
        }

        /// <summary>
        /// Sets the ImageSourceKey attached dependency property of the given instance.
        /// </summary>
        /// <param name="instance">The instance of <see cref="DependencyObject"/> where the attached property is accessed.</param>
        /// <param name="value">The image source key that is used a resource reference for getting the image source.</param>
        public static void SetImageSourceKey(DependencyObject instance, string value)
        {
            instance.SetValue(ImageSourceKeyProperty, value);
        }

        private static void ImageSourceKeyPropertyChanged(DependencyObject instance, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement panelPropertiesContext = GetPanelPropertiesContext(instance);
            // On the context itself the key turns into a resource reference, so the icon follows
            // resource changes such as a theme switch.
            if (panelPropertiesContext == instance)
            {
                // A null or empty key leaves the existing image source untouched rather than
                // clearing it.
                if (!string.IsNullOrEmpty((string)e.NewValue))
                {
                    panelPropertiesContext.SetResourceReference(ImageSourceProperty, e.NewValue);
                }
            }
            else if (panelPropertiesContext != null)
            {
                // On a nested view only the key is passed up, and the context then resolves it
                // through the branch above.
                panelPropertiesContext.SetValue(ImageSourceKeyProperty, e.NewValue);
            }
            SetArePanelPropertiesSet(instance, true);
        }

        /// <summary>
        /// Defines the ImageSource attached dependency property, which is used to identify the image source of a view.
        /// </summary>
        public static readonly DependencyProperty ImageSourceProperty = DependencyProperty.RegisterAttached(
            "ImageSource",
            typeof(System.Windows.Media.ImageSource),
            typeof(PanelViewProperties),
            new FrameworkPropertyMetadata(null, ImageSourcePropertyChanged));

        /// <summary>
        /// Gets the ImageSource attached dependency property of the given instance.
        /// </summary>
        /// <param name="instance">The instance of <see cref="DependencyObject"/> where the attached property is accessed.</param>
        /// <returns></returns>
        public static System.Windows.Media.ImageSource GetImageSource(DependencyObject instance)
        {
            return (System.Windows.Media.ImageSource)instance.GetValue(ImageSourceProperty);
        }

        /// <summary>
        /// Sets the ImageSource attached dependency property of the given instance.
        /// </summary>
        /// <param name="instance">The instance of <see cref="DependencyObject"/> where the attached property is accessed.</param>
        /// <param name="value">The value we want to set the dependency property to.</param>
        public static void SetImageSource(DependencyObject instance, System.Windows.Media.ImageSource value)
        {
            instance.SetValue(ImageSourceProperty, value);
        }

        private static void ImageSourcePropertyChanged(DependencyObject instance, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement panelPropertiesContext = GetPanelPropertiesContext(instance);
            if (panelPropertiesContext != null && panelPropertiesContext != instance)
            {
                panelPropertiesContext.SetValue(ImageSourceProperty, e.NewValue);
            }
            SetArePanelPropertiesSet(instance, true);
        }

        /// <summary>
        /// Defines the IsResizable attached dependency property, which is used to identify the if a view is resizable or not.
        /// </summary>
        public static readonly DependencyProperty IsResizableProperty = DependencyProperty.RegisterAttached(
            "IsResizable",
            typeof(bool),
            typeof(PanelViewProperties),
            new FrameworkPropertyMetadata(false, IsResizablePropertyChanged));

        /// <summary>
        /// Gets the IsResizable attached dependency property of the given instance.
        /// </summary>
        /// <param name="instance">The instance of <see cref="DependencyObject"/> where the attached property is accessed.</param>
        /// <returns></returns>
        public static bool GetIsResizable(DependencyObject instance)
        {
            return (bool)instance.GetValue(IsResizableProperty);
        }

        /// <summary>
        /// Sets the IsResizable attached dependency property of the given instance.
        /// </summary>
        /// <param name="instance">The instance of <see cref="DependencyObject"/> where the attached property is accessed.</param>
        /// <param name="value">The value we want to set the dependency property to.</param>
        public static void SetIsResizable(DependencyObject instance, bool value)
        {
            instance.SetValue(IsResizableProperty, value);
        }

        private static void IsResizablePropertyChanged(DependencyObject instance, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement panelPropertiesContext = GetPanelPropertiesContext(instance);
            if (panelPropertiesContext != null && panelPropertiesContext != instance)
            {
                panelPropertiesContext.SetValue(IsResizableProperty, e.NewValue);
            }
            SetArePanelPropertiesSet(instance, true);
        }


        /// <summary>
        /// Defines the ImageFlowDirection attached dependency property, which is used to identify the flow direction of the image of a view.
        /// </summary>
        public static readonly DependencyProperty ImageFlowDirectionProperty = DependencyProperty.RegisterAttached(
            "ImageFlowDirection",
            typeof(FlowDirection),
            typeof(PanelViewProperties),
            new FrameworkPropertyMetadata(RtlUtility.SelectedFlowDirection, ImageFlowDirectionPropertyChanged));

        /// <summary>
        /// Gets the ImageFlowDirection attached dependency property of the given instance.
        /// </summary>
        /// <param name="instance">The instance of <see cref="DependencyObject"/> where the attached property is accessed.</param>
        /// <returns></returns>
        public static FlowDirection GetImageFlowDirection(DependencyObject instance)
        {
            return (FlowDirection)instance.GetValue(ImageFlowDirectionProperty);
        }

        /// <summary>
        /// Sets the ImageFlowDirection attached dependency property of the given instance.
        /// </summary>
        /// <param name="instance">The instance of <see cref="DependencyObject"/> where the attached property is accessed.</param>
        /// <param name="value">The value we want to set the dependency property to.</param>
        public static void SetImageFlowDirection(DependencyObject instance, FlowDirection value)
        {
            instance.SetValue(ImageFlowDirectionProperty, value);
        }

        private static void ImageFlowDirectionPropertyChanged(DependencyObject instance, DependencyPropertyChangedEventArgs e)
        {
            var panelPropertiesContext = GetPanelPropertiesContext(instance);
            if (panelPropertiesContext != null && panelPropertiesContext != instance)
            {
                panelPropertiesContext.SetValue(ImageFlowDirectionProperty, e.NewValue);
            }
            SetArePanelPropertiesSet(instance, true);
        }


        /// <summary>
        /// Attached dependency property that determines whether or not the Title, ImageSource, and IsResizable attached properties should be set when they are changed.
        /// </summary>
        private static readonly DependencyProperty PanelPropertiesContextProperty = DependencyProperty.RegisterAttached(
            "PanelPropertiesContext",
            typeof(FrameworkElement),
            typeof(PanelViewProperties),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits, PanelPropertiesContextPropertyChanged));

        internal static FrameworkElement GetPanelPropertiesContext(DependencyObject instance)
        {
            return (FrameworkElement)instance.GetValue(PanelPropertiesContextProperty);
        }

        private static void SetPanelPropertiesContext(DependencyObject instance, FrameworkElement value)
        {
            instance.SetValue(PanelPropertiesContextProperty, value);
        }

        private static void PanelPropertiesContextPropertyChanged(DependencyObject instance, DependencyPropertyChangedEventArgs e)
        {
            var panelPropertiesContext = e.NewValue as DependencyObject;
            // This runs when a view enters the tree under a context. Values already set on the
            // view are pushed up, which covers properties set before the view was attached. A view
            // that never set any is skipped, so it cannot overwrite the context with defaults.
            if (panelPropertiesContext != null && GetArePanelPropertiesSet(instance) && instance != panelPropertiesContext)
            {
                SetTitle(panelPropertiesContext, GetTitle(instance));
                SetImageSource(panelPropertiesContext, GetImageSource(instance));
                SetImageSourceKey(panelPropertiesContext, GetImageSourceKey(instance));
                SetIsResizable(panelPropertiesContext, GetIsResizable(instance));
                // All five values are copied together, so properties the view never set are pushed
                // as their defaults as well.
                SetImageFlowDirection(panelPropertiesContext, GetImageFlowDirection(instance));
            }
        }

        /// <summary>
        /// Defines the IsPanelPropertiesContext attached dependency property.
        /// </summary>
        public static readonly DependencyProperty IsPanelPropertiesContext = DependencyProperty.RegisterAttached("IsPanelPropertiesContext", typeof(bool), typeof(PanelViewProperties), new FrameworkPropertyMetadata(false, IsPanelPropertiesContextPropertyChanged));

        /// <summary>
        /// Gets the IsPanelPropertiesContext attached dependency property of the given instance.
        /// </summary>
        /// <param name="instance">The instance of <see cref="DependencyObject"/> where the attached property is accessed.</param>
        /// <returns></returns>
        public static bool GetIsPanelPropertiesContext(DependencyObject instance)
        {
            return (bool)instance.GetValue(IsPanelPropertiesContext);
        }

        /// <summary>
        /// Sets the IsPanelPropertiesContext attached dependency property of the given instance.
        /// </summary>
        /// <param name="instance">The instance of <see cref="DependencyObject"/> where the attached property is accessed.</param>
        /// <param name="value">The value we want to set the dependency property to.</param>
        public static void SetIsPanelPropertiesContext(DependencyObject instance, bool value)
        {
            instance.SetValue(IsPanelPropertiesContext, value);
        }

        private static void IsPanelPropertiesContextPropertyChanged(DependencyObject instance, DependencyPropertyChangedEventArgs e)
        {
            // Clearing the flag does not remove the context that was set earlier.
            if ((bool)e.NewValue)
            {
                var frameworkElement = instance as FrameworkElement;
                // The element becomes its own context, and through inheritance the context of all
                // its descendants. A non-FrameworkElement makes this a null context.
                SetPanelPropertiesContext(frameworkElement, frameworkElement);
            }
        }

        /// <summary>
        /// Attached dependency property that determines whether or not panel properties were set or not.
        /// </summary>
        private static readonly DependencyProperty ArePanelPropertiesSetProperty = DependencyProperty.RegisterAttached(
            "ArePanelPropertiesSet",
            typeof(bool),
            typeof(PanelViewProperties),
            new PropertyMetadata(false));

        private static bool GetArePanelPropertiesSet(DependencyObject instance)
        {
            return (bool)instance.GetValue(ArePanelPropertiesSetProperty);
        }

        private static void SetArePanelPropertiesSet(DependencyObject instance, bool value)
        {
            instance.SetValue(ArePanelPropertiesSetProperty, value);
        }
    }
}
