/*
 * Turns a bound System.Drawing.Icon into a WPF ImageSource of the configured Size, and falls back
 * to a named resource when no image results. Because it is a MarkupExtension returning itself,
 * XAML can create it inline and set Size and FallbackResourceName there. Conversion is one-way.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using VideoOS.UI.Common.IoC.DoNotUse;
using VideoOS.UI.Common.Managers;
using VideoOS.UI.Common.WPF.Utils.ExtensionMethods;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels.Data;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Views.Converters
{
    public class IconValueConverter : MarkupExtension, IValueConverter
    {
        private IResourceManager ResolveResourceManager()
        {
            return NotRecommendedIoCUtils.ResolveDependency<IResourceManager>(true);
        }

        #region MarkupExtension

        /// <summary>
        /// Returning the instance lets the converter be used directly as a markup extension without
        /// a separate resource declaration.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
        #endregion

        #region IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ImageSource imageSource = null;
            // Null or non-Icon values skip straight to the fallback.
            if (value is Icon icon)
            {
                imageSource = icon.GetImageSource(Size, null);
            }

            // With the default empty name, a missing image stays null.
            if (imageSource == null && !string.IsNullOrWhiteSpace(FallbackResourceName))
            {
                // Resolved on every fallback call, not cached.
                var resourceManager = ResolveResourceManager();
                imageSource = resourceManager.FindResource(FallbackResourceName) as ImageSource;
            }                

            return imageSource;
        }

        /// <summary>
        /// Bindings must be one-way; writing back throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion

        public int Size { get; set; } = 16;
        public string FallbackResourceName { get; set; } = string.Empty;
    }
}
