using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace VideoOS.Platform.UI
{
    /// <summary>
    /// The shared image list of the Windows Forms item pickers and item icons: one image for each
    /// built-in kind of item, then the SDK tool and plug-in images, plus the overlays drawn on an
    /// icon for a disabled, active or attention-needing item. Index 0 is the server image and is
    /// also what an unknown kind gets.
    /// </summary>
    /// <remarks>
    /// The images themselves are not part of this build; each is a blank 16 by 16 placeholder, so
    /// the lists, indices and overlays work while the pictures are empty.
    /// </remarks>
    public static class Util
    {
        private const int ImageSize = 16;

        private static readonly object _lock = new object();
        private static ImageList _imageList;
        private static Dictionary<Guid, int> _kindToImageIndex;
        private static Dictionary<Guid, Admin.Category> _kindToCategory;
        private static int _sdkToolIx;
        private static int _pluginIx;
        private static int _sdkVsIx;
        private static int _hardwareIx;
        private static int _interConnectedIx;

        /// <summary>
        /// The category of each built-in kind, from <see cref="Kind.DefaultTypeToCategoryTable"/>.
        /// </summary>
        public static Dictionary<Guid, Admin.Category> KindToCategory
        {
            get
            {
                EnsureTables();
                return _kindToCategory;
            }
        }

        /// <summary>
        /// The index in <see cref="ImageList"/> of the image of each built-in kind.
        /// </summary>
        public static Dictionary<Guid, int> KindToImageIndex
        {
            get
            {
                EnsureTables();
                return _kindToImageIndex;
            }
        }

        /// <summary>
        /// The shared image list. Do not add to it; add to <see cref="ImageListClone"/> instead.
        /// </summary>
        public static ImageList ImageList
        {
            get
            {
                EnsureTables();
                return _imageList;
            }
        }

        /// <summary>
        /// A new image list with the same images, for a tree that adds images of its own.
        /// </summary>
        public static ImageList ImageListClone
        {
            get
            {
                var clone = new ImageList { ImageSize = ImageList.ImageSize, ColorDepth = ImageList.ColorDepth };
                foreach (Image image in ImageList.Images)
                {
                    clone.Images.Add((Image)image.Clone());
                }

                return clone;
            }
        }

        /// <summary>
        /// The index of the SDK tool image.
        /// </summary>
        public static int SDK_ToolIx
        {
            get
            {
                EnsureTables();
                return _sdkToolIx;
            }
        }

        /// <summary>
        /// The index of the SDK plug-in project image.
        /// </summary>
        public static int SDK_VSIx
        {
            get
            {
                EnsureTables();
                return _sdkVsIx;
            }
        }

        /// <summary>
        /// The index of the plug-in image.
        /// </summary>
        public static int PluginIx
        {
            get
            {
                EnsureTables();
                return _pluginIx;
            }
        }

        /// <summary>
        /// The image of a hardware node in the admin client's plug-in item trees.
        /// </summary>
        public static int HardwareIx
        {
            get
            {
                EnsureTables();
                return _hardwareIx;
            }
        }

        /// <summary>
        /// The image of an interconnected product's hardware node.
        /// </summary>
        public static int InterConnectedIx
        {
            get
            {
                EnsureTables();
                return _interConnectedIx;
            }
        }

        public static Bitmap DisabledOverlay { get; } = CreatePlaceholder();

        public static Bitmap AttentionOverlay { get; } = CreatePlaceholder();

        public static Bitmap ActiveOverlay { get; } = CreatePlaceholder();

        /// <summary>
        /// Whether the kind is one of the platform's own kinds, rather than one a plug-in defines.
        /// </summary>
        public static bool IsBuiltInKind(Guid kind)
        {
            return KindToCategory.ContainsKey(kind);
        }

        /// <summary>
        /// The image index of the item's kind; 0 (the server image) for a kind without an image.
        /// </summary>
        public static int BuiltInItemToImageIndex(Item item)
        {
            return item?.FQID != null && KindToImageIndex.TryGetValue(item.FQID.Kind, out var index) ? index : 0;
        }

        /// <summary>
        /// The image of the item's kind; null for a kind that is not one of the platform's own.
        /// </summary>
        public static Image BuiltInItemToImage(Item item)
        {
            return item?.FQID != null && KindToImageIndex.TryGetValue(item.FQID.Kind, out var index) ? ImageList.Images[index] : null;
        }

        private static void EnsureTables()
        {
            lock (_lock)
            {
                if (_imageList != null)
                {
                    return;
                }

                var kindToImageIndex = new Dictionary<Guid, int>();
                var kindToCategory = new Dictionary<Guid, Admin.Category>();
                var imageList = new ImageList { ImageSize = new Size(ImageSize, ImageSize), ColorDepth = ColorDepth.Depth32Bit };

                // The server comes first, so that it has index 0.
                kindToImageIndex.Add(Kind.Server, imageList.Images.Count);
                imageList.Images.Add(CreatePlaceholder());
                foreach (DictionaryEntry entry in Kind.DefaultTypeToCategoryTable)
                {
                    var kind = (Guid)entry.Key;
                    kindToCategory[kind] = (Admin.Category)entry.Value;
                    if (!kindToImageIndex.ContainsKey(kind))
                    {
                        kindToImageIndex.Add(kind, imageList.Images.Count);
                        imageList.Images.Add(CreatePlaceholder());
                    }
                }

                _sdkToolIx = imageList.Images.Count;
                imageList.Images.Add(CreatePlaceholder());
                _pluginIx = imageList.Images.Count;
                imageList.Images.Add(CreatePlaceholder());
                _sdkVsIx = imageList.Images.Count;
                imageList.Images.Add(CreatePlaceholder());
                _hardwareIx = imageList.Images.Count;
                imageList.Images.Add(CreatePlaceholder());
                _interConnectedIx = imageList.Images.Count;
                imageList.Images.Add(CreatePlaceholder());

                _kindToImageIndex = kindToImageIndex;
                _kindToCategory = kindToCategory;
                _imageList = imageList;
            }
        }

        private static Bitmap CreatePlaceholder()
        {
            return new Bitmap(ImageSize, ImageSize);
        }
    }
}
