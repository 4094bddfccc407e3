using System.Collections.Generic;
using System.Linq;
using VideoOS.CommonUtility.Plugin;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.DRARIVEL;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes
{
    /// <summary>
    /// The client's content types: the built-in camera, audio, empty and unknown ones, the content type plug-ins that
    /// the plug-in manager has loaded (<see cref="CustomContentTypes"/>), and the content type of a view item.
    /// </summary>
    public static class ContentTypesManager
    {
        public static CameraContentType.CameraContentType CameraContentType { get; } = new CameraContentType.CameraContentType();

        public static AudioContentType.AudioContentType AudioContentType { get; } = new AudioContentType.AudioContentType();

        public static EmptyContentType.EmptyContentType EmptyContentType { get; } = new EmptyContentType.EmptyContentType();

        public static UnknownContentType.UnknownContentType UnknownContentType { get; } = new UnknownContentType.UnknownContentType();

        /// <summary>
        /// The loaded content type plug-ins (image, HTML page, reporting...).
        /// </summary>
        public static IEnumerable<ContentTypeBase> CustomContentTypes =>
            PluginManager.GetPluginsOfType(typeof(IContentTypePlugin), false).OfType<ContentTypeBase>();

        /// <summary>
        /// The content type whose view item type the view item has; a plug-in view item's content type is its view item
        /// plug-in's. A view item of no known type has the unknown content type; no view item has none.
        /// </summary>
        public static ContentTypeBase GetContentTypeUsingViewItem(ViewItemBase viewItem)
        {
            if (viewItem == null)
            {
                return null;
            }

            if (viewItem is PlatformViewItem platformViewItem)
            {
                return platformViewItem.ViewItemPlugin != null ? new PlatformContentType(platformViewItem.ViewItemPlugin) : UnknownContentType;
            }

            var builtIn = new ContentTypeBase[] { CameraContentType, AudioContentType, EmptyContentType, UnknownContentType };
            return builtIn.Concat(CustomContentTypes).FirstOrDefault(contentType => contentType.ViewItemType == viewItem.GetType()) ?? UnknownContentType;
        }
    }
}
