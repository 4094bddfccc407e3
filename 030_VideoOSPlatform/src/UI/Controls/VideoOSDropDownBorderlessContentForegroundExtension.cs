/*
 * XAML markup extension that binds a foreground property to the drop-down's attached
 * ContentForeground brush. When that brush is null, it falls back to the brush under a fixed
 * resource key. ProvideValue puts a five-input MultiBinding on the target. The converter reads
 * only the first three inputs. The theme and IsVisible inputs still make the MultiBinding re-run
 * it when the selected theme or visibility changes, so the fallback resource is looked up again.
 */
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using VideoOS.Platform.UI.Controls.DropDowns.Internal;
using VideoOS.Platform.UI.Converters;
using VideoOS.Platform.UI.Extensions;

namespace VideoOS.Platform.UI.Controls
{
    public class VideoOSDropDownBorderlessContentForegroundExtension : MarkupExtension
    {
        #region Methods
        public override object ProvideValue(System.IServiceProvider serviceProvider)
        {
            var provideValueTarget = serviceProvider.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget;

            if (provideValueTarget != null)
            {
                // In styles and templates the target is a shared placeholder, not a real element.
                // Returning the extension itself defers evaluation until the template is applied
                // to an actual element.
                if (provideValueTarget.TargetObject.GetType().FullName == "System.Windows.SharedDp")
                {
                    return this;
                }

                if (provideValueTarget.TargetObject is DependencyObject target
                    && provideValueTarget.TargetProperty is DependencyProperty property)
                {
                    var binding = CreateResourceBinding();
                    // The binding is attached to the target right away, and the same object is
                    // also handed back as the extension's value.
                    BindingOperations.SetBinding(target, property, binding);

                    return binding;
                }
            }
            // Nothing is provided when there is no target service, or when the target is not a
            // dependency object and dependency property pair.
            return null;
        }

        /// <summary>
        /// Input order matters to the converter: the element's attached ContentForeground, the
        /// constant fallback key, the element itself for FindResource, then the theme and IsVisible
        /// triggers.
        /// </summary>
        public static BindingBase CreateResourceBinding()
        {
            var binding = new MultiBinding
            {
                Bindings =
                {
                    new Binding
                    {
                        Path = new PropertyPath(VideoOSDropDownAttachedProperties.ContentForegroundProperty),
                        RelativeSource = new RelativeSource(RelativeSourceMode.Self)
                    },
                    new Binding
                    {
                        Path = new PropertyPath("."),
                        Source = "VideoOSResourceKeysInternalForegroundBrush"
                    },
                    new Binding
                    {
                        Path = new PropertyPath("."),
                        RelativeSource = new RelativeSource(RelativeSourceMode.Self),
                    },
                    new Binding
                    {
                        Path = new PropertyPath(nameof(ThemeManager.SelectedTheme)),
                        Source = ThemeManager.Instance
                    },
                    new Binding
                    {
                        Path = new PropertyPath("IsVisible"),
                        RelativeSource = new RelativeSource(RelativeSourceMode.Self)
                    }
                },
                Converter = ContentForegroundBrushConverter
            };

            return binding;
        }
        #endregion

        #region Properties
        private static IMultiValueConverter ContentForegroundBrushConverter { get; } = new LambdaConverter3<Brush, object, DependencyObject>((contentForegroundBrush, resourceKey, self) =>
        {
            // A non-null attached brush wins. Otherwise the key is resolved from the element, so a
            // null ContentForeground yields the brush stored under the fallback key at that
            // moment.
            return contentForegroundBrush ?? self.FindResource(resourceKey);
        }, "ContentForegroundBrushConverter");
        #endregion
    }
}
