/*
 * Returns a bound icon source unchanged when it already is one, and otherwise builds a fallback
 * icon from whichever fallback is configured. A named resource takes precedence and is looked up
 * through a resource manager resolved from the IoC container. A built-in icon is used only when no
 * resource name is set and the icon is not unknown. With neither fallback configured, the result
 * is null.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media.Imaging;
using VideoOS.Platform.UI.Controls;
using VideoOS.UI.Common.IoC.DoNotUse;
using VideoOS.UI.Common.Managers;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels.Data;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Views.Converters
{
    public class IconSourceValueConverter : MarkupExtension, IValueConverter
    {
        private IResourceManager ResolveResourceManager()
        {
            // Resolved on each call rather than cached, so every conversion that uses the
            // resource-name fallback queries the container again.
            return NotRecommendedIoCUtils.ResolveDependency<IResourceManager>(true);
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is VideoOSIconSourceBase)
            {
                return value;
            }
            // Any non-icon value, including null, reaches the fallbacks. Whitespace-only names
            // count as unset.
            if (!string.IsNullOrWhiteSpace(FallbackResourceName))
            {
                // If the resource is missing or is not a BitmapSource, the as cast leaves
                // BitmapSource null, and that empty icon source is still returned instead of
                // falling through to the built-in icon.
                return new VideoOSIconBitmapSource
                {
                    BitmapSource = ResolveResourceManager().FindResource(FallbackResourceName) as BitmapSource,
                };
            }
            // unknown serves as the marker for no built-in fallback, matching the property
            // default.
            if (FallbackIconName != VideoOSIconBuiltInSource.Icons.unknown)
            {
                return new VideoOSIconBuiltInSource
                {
                    Icon = FallbackIconName,
                };
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public VideoOSIconBuiltInSource.Icons FallbackIconName { get; set; } = VideoOSIconBuiltInSource.Icons.unknown;
        public string FallbackResourceName { get; set; } = string.Empty;
    }
}
