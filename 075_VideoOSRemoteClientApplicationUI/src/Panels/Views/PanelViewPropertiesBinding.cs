using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace VideoOS.RemoteClient.Application.UI.Panels.Views
{

    /// <summary>
    /// Binding extension for panels to bind the panel properties to elements in the Datatemplate.
    /// </summary>
    public class PanelViewPropertiesBinding : MarkupExtension
    {
        /// <summary>
        /// Gets or sets the panel property to be used for binding.
        /// </summary>
        public PanelViewProperty Property { get; set; }

        /// <summary>Returns the binding for a <see cref="DependencyObject" />.</summary>
        /// <param name="serviceProvider">Object that can provide services for the markup extension.</param>
        /// <returns>The target binding object.</returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // This assumes XAML supplies IProvideValueTarget. The target may be a shared template
            // placeholder instead of a DependencyObject, and then UnsetValue is returned.
            var provideValueTarget = (IProvideValueTarget)serviceProvider.GetService(typeof(IProvideValueTarget));
            if (provideValueTarget.TargetObject is DependencyObject targetObject &&
                provideValueTarget.TargetProperty is DependencyProperty targetProperty)
            {
                // The context is read once, when the markup is evaluated. Elements not yet inside
                // a context get a null source, and later changes do not rebind.
                DependencyObject panelPropertiesContext = PanelViewProperties.GetPanelPropertiesContext(targetObject);
                PropertyPath propertyPath = null;
                // A Property value not listed below leaves the path null, so the binding resolves
                // to the context object itself.
                switch (this.Property)
                {
                    case PanelViewProperty.Title:
                        propertyPath = new PropertyPath(PanelViewProperties.TitleProperty);
                        break;
                    case PanelViewProperty.ImageSource:
                        propertyPath = new PropertyPath(PanelViewProperties.ImageSourceProperty);
                        break;
                    case PanelViewProperty.IsResizable:
                        propertyPath = new PropertyPath(PanelViewProperties.IsResizableProperty);
                        break;
                    case PanelViewProperty.ImageFlowDirection:
                        propertyPath = new PropertyPath(PanelViewProperties.ImageFlowDirectionProperty);
                        break;
                }
                // SetBinding is applied directly and its expression is returned as the value, the
                // way a Binding markup extension returns one.
                var result = BindingOperations.SetBinding(targetObject, targetProperty, new Binding
                {
                    Path = propertyPath,
                    Source = panelPropertiesContext,
                    Mode = BindingMode.OneWay
                });
                return result;
            }
            return DependencyProperty.UnsetValue;
        }
    }
}
