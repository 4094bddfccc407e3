/*
 * Looks up a themed resource by key for a XAML property. Instead of returning a fixed value, it
 * builds a MultiBinding over five sources: the key, the target element, the ThemeManager's
 * SelectedTheme, the element's VideoOSTheming.Theme, and its IsVisible. The converter's lambda
 * takes only the key and the element and asks ThemeManager.FindResource for the value; the other
 * sources give the binding more inputs whose changes make it evaluate again. Setter and trigger
 * targets get the extension itself back instead of a binding.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using VideoOS.Platform.UI.Converters;

namespace VideoOS.Platform.UI.Controls
{
    public class VideoOSResourceExtension : MarkupExtension
    {
        #region Constructor

        public VideoOSResourceExtension()
        {
        }

        public VideoOSResourceExtension(VideoOSResourceKeys resourceKey)
        {
            ResourceKey = resourceKey;
        }

        #endregion Constructor

        #region Value Caching - API

        public VideoOSResourceKeys ResourceKey { get; set; }

        /// <summary>
        /// Takes precedence over ResourceKey when set, which allows a key of any type and not only
        /// a VideoOSResourceKeys value.
        /// </summary>
        internal object InternalResourceKey { get; set; }

        /// <summary>
        /// Shared by all instances; it receives the values in the order that CreateResourceBinding
        /// lists them.
        /// </summary>
        private static IMultiValueConverter ThemedResourceConverter { get; } =
            new LambdaConverter2<object, DependencyObject>((resourceKey, self) =>
            {
                return ThemeManager.Instance.FindResource(self, resourceKey);
            }, nameof(ThemedResourceConverter));

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Without a provide-value target there is nothing to bind, so the property is left
            // unchanged.
            if (!(serviceProvider.GetService(typeof(IProvideValueTarget)) is IProvideValueTarget markupTarget))
            {
                return Binding.DoNothing;
            }

            if (markupTarget.TargetObject.GetType().FullName == "System.Windows.SharedDp")
            {
                // This part lets us support resources in setters and style triggers, because in those cases we don't
                // have a DependencyObject that we can bind to.
                return this;
            }

            var key = InternalResourceKey ?? ResourceKey;
            // CreateResourceBinding always builds a MultiBinding and returns it typed as
            // BindingBase, so this cast holds.
            var binding = (MultiBinding)CreateResourceBinding(key);

            // A dependency property target gets the binding attached, and a binding expression is
            // returned so that the target stays bound.
            if (markupTarget.TargetObject is DependencyObject targetDependencyObject &&
                markupTarget.TargetProperty is DependencyProperty targetDependencyProperty)
            {
                BindingOperations.SetBinding(targetDependencyObject, targetDependencyProperty, binding);
                return binding.ProvideValue(serviceProvider);
            }

            // A target that is not a dependency property receives the MultiBinding object itself.
            return binding;
        }

        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "selectedTheme")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "effectiveTheme")]
        internal static BindingBase CreateResourceBinding(object resourceKey)
        {
            // The binding order matters: the converter's lambda reads the first value as the key
            // and the second as the element. Binding "." to the key as Source yields the key
            // itself.
            return new MultiBinding
            {
                Bindings =
                {
                    new Binding(".") {Source = resourceKey},
                    new Binding(".") {RelativeSource = new RelativeSource(RelativeSourceMode.Self)},
                    new Binding(nameof(ThemeManager.SelectedTheme))
                    {
                        Source = ThemeManager.Instance
                    },
                    new Binding
                    {
                        Path = new PropertyPath(VideoOSTheming.ThemeProperty),
                        RelativeSource = new RelativeSource(RelativeSourceMode.Self)
                    },
                    new Binding(nameof(FrameworkElement.IsVisible))
                    {
                        RelativeSource = new RelativeSource(RelativeSourceMode.Self)
                    }
                },
                Converter = ThemedResourceConverter
            };
        }

        #endregion Value Caching - API
    }
}
