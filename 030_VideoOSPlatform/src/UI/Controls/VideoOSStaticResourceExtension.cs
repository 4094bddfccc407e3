using System;
using System.Windows.Markup;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Markup extension for static resources
    /// </summary>
    [MarkupExtensionReturnType(typeof(object))]
    public class VideoOSStaticResourceExtension: MarkupExtension
    {
        /// <summary>
        /// Initializes a new instance of the VideoOSStaticResourceExtension class.
        /// </summary>
        public VideoOSStaticResourceExtension()
        {
        }

        /// <summary>
        /// Initializes a new instance of the VideoOSStaticResourceExtension class.
        /// </summary>
        /// <param name="resourceKey">The VideoOSStaticResourceKeys resource key enum value</param>
        public VideoOSStaticResourceExtension(VideoOSStaticResourceKeys resourceKey)
        {
            // The parameterless constructor leaves ResourceKey at the enum's default value until
            // XAML sets the property.
            ResourceKey = resourceKey;
        }

        /// <summary>
        /// The resource key enum value
        /// </summary>
        public VideoOSStaticResourceKeys ResourceKey { get; set; }
        
        /// <summary>
        /// Returns the resource value
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // The value is resolved once, when the markup is parsed. A later theme change is not
            // reflected here, unlike the dynamic resource extensions.
            return ThemeManager.Instance.FindStaticResource(ResourceKey);
        }
    }
}
