/*
 * Builds the 16-pixel images shown beside context menu items. An image is either a check mark
 * found as a resource on the given WPF element, or an icon decoded from raw icon-file bytes.
 * Decoded icons are cached per menu id in a dictionary owned by the instance, so an id is decoded
 * only once after it succeeds. A failed decode is logged and gives a null source, and the menu
 * item is then shown without an image.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.ContextMenuUtils
{
    public class ContextMenuIcons : IContextMenuIcons
    {
        #region Constructor and fields

        /// <summary>
        /// Both arguments are required. The element is the lookup scope for the check mark
        /// resource, and the logger records decode failures.
        /// </summary>
        public ContextMenuIcons(FrameworkElement wpfElement, ILogger log)
        {
            if (wpfElement == null)
                throw new ArgumentNullException(nameof(wpfElement));

            if (log == null)
                throw new ArgumentNullException(nameof(log));

            _wpfElement = wpfElement;
            _log = log;

            _iconsCache = new Dictionary<string, ImageSource>();
        }

        private readonly FrameworkElement _wpfElement;
        private readonly ILogger _log;

        /// <summary>
        /// Keyed only by menu id. Once an id has an icon, later calls that pass different bytes for
        /// that id still get the first icon.
        /// </summary>
        private readonly IDictionary<string, ImageSource> _iconsCache;

        #endregion

        #region Checkable icons

        private const string CheckMarkImage = @"ImgMapCheckmark";

        public Image GetCheckableIcon(bool isChecked)
        {
            // An unchecked item still gets a 16x16 image, just with no source.
            var result = new Image { Width = 16, Height = 16 };

            if (isChecked)
            {
                // This is null when the resource is missing or is not a BitmapImage, and the image
                // is then left blank.
                var icon = TryFindImageFromResources(CheckMarkImage);
                result.Source = icon;
            }
            return result;
        }

        #endregion

        #region Item icons

        private static readonly int[] IndexToSize = { 64, 48, 32, 24, 16, 8 };

        public Image GetIcon(string menuId, byte[] data)
        {
            // Null or empty data returns no Image at all, unlike the unchecked check-mark case.
            if (data == null || data.Length == 0)
                return null;

            var result = new Image()
            {
                Source = GetCachedIcon(menuId, data),
            };
            const int ContextMenuIconSize = 16;
            result.Width = ContextMenuIconSize;
            result.Height = ContextMenuIconSize;
            return result;
        }

        private ImageSource GetCachedIcon(string menuId, byte[] data)
        {
            if (!_iconsCache.TryGetValue(menuId, out var icon))
            {
                icon = CreateIcon(menuId, data);
                // Only successes are stored, so an id whose bytes failed to decode is decoded and
                // logged again on every call.
                if (icon != null)
                    _iconsCache[menuId] = icon;
            }

            return icon;
        }

        private ImageSource CreateIcon(string menuId, byte[] iconData)
        {
            using (var stream = new MemoryStream(iconData))
            {
                try
                {
                    // OnLoad decodes the whole image up front, so the frames stay usable after the
                    // using block disposes the stream.
                    var ib = new IconBitmapDecoder(stream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                    var retVal = GetFrameOfIndex(ib, 0);
                    return retVal;
                }
                catch (Exception e)
                {
                    // context menu item will be shown without image
                    _log.LogError("Exception getting icon for menu {MenuId}: {ExceptionMessage}", menuId, e.Message);
                    return null;
                }
            }
        }

        #endregion

        private BitmapImage TryFindImageFromResources(string imageName)
        {
            // TryFindResource searches this element, its ancestors and the application resources,
            // and returns null instead of throwing.
            return _wpfElement.TryFindResource(imageName) as BitmapImage;
        }

        private static BitmapFrame GetFrameOfIndex(IconBitmapDecoder decoder, int index)
        {
            // Returns the frame whose width is 16 pixels.
            return GetFrameOfSize(decoder, 16);
        }

        private static BitmapFrame GetFrameOfSize(IconBitmapDecoder decoder, int size)
        {
            foreach (BitmapFrame frame in decoder.Frames)
                if (frame.Width == size)
                    return frame;
            // Thrown when the icon has no 16-pixel-wide frame; CreateIcon catches it, logs it and
            // returns null.
            throw new Exception("Cannot get frame of size " + size);
        }
    }
}
