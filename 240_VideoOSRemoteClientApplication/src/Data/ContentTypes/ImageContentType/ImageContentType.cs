using System;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Services;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.ImageContentType
{
    /// <summary>
    /// The "Image" content type.
    /// </summary>
    public class ImageContentType : ContentTypeBase, IContentTypePlugin, IPlugin, IPluginExporter
    {
        /// <summary>
        /// Resource base name is built from the executing assembly's name, so it only resolves
        /// while this class and its Strings resources stay in the same assembly.
        /// </summary>
        protected static ResourceManager _stringResourceManager = new ResourceManager($"{System.Reflection.Assembly.GetExecutingAssembly().GetName().Name}.Data.ContentTypes.ImageContentType.resources.Strings", System.Reflection.Assembly.GetExecutingAssembly());

        /// <summary>
        /// Middle of a file dialog filter: the pattern pair for image files, with leading and
        /// trailing bars so localized names can be joined on each side.
        /// </summary>
        private const string _imageContentTypeFilter = " (*.BMP;*.JPEG;*.JPG;*.GIF;*.PNG)|*.BMP;*.JPEG;*.JPG;*.GIF;*.PNG|";

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageContentType"/> class.
        /// </summary>
        public ImageContentType()
        { }

        public static string ImageContentFilter
        {
            // Yields "name (*.BMP;...)|patterns|name (*.*)|*.*", two filter entries in the dialog;
            // the parts must keep alternating description and pattern or the dialog rejects the
            // filter.
            get { return _stringResourceManager.GetString("ImageFilesFilter", CultureInfo.CurrentUICulture) + _imageContentTypeFilter + _stringResourceManager.GetString("AllFilesFilter", CultureInfo.CurrentUICulture) + " (*.*)|*.*"; }
        }

        /// <summary>
        /// Gets the unique identifier for the content type.
        /// </summary>
        public override Guid Id
        {
            get
            {
                // Fixed identity of this content type; layouts saved with it match on this value,
                // so changing it orphans existing picture tiles.
                return new Guid("3A8A7345-1D80-43eb-B556-8982BD3FC64E");
            }
        }

        /// <summary>
        /// Gets a value indicating whether the plug-in is licensed.
        /// </summary>
        public override bool PluginLicenseOk
        {
            get
            {
                // Always licensed; picture tiles need no plug-in license.
                return true;
            }
        }

        #region Printing Support

        /// <summary>
        /// Gets a value indicating whether printing live images is supported.
        /// </summary>
        public override bool PrintableLive
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether printing browse images is supported.
        /// Currently, printing browse images is not supported by the system.
        /// </summary>
        public override bool PrintableBrowse
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether printing setup images is supported.
        /// </summary>
        public override bool PrintableSetup
        {
            get
            {
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Gets the tree node icon source.
        /// </summary>
        public override VideoOSIconSourceBase TreeNodeIconSource
        {
            get
            {
                // Pack URI into this assembly; the icon file must stay at this path as a resource.
                return new VideoOSIconUriSource { Uri = new Uri("pack://application:,,,/VideoOS.RemoteClient.Application;component/Data/ContentTypes/ImageContentType/resources/icn16x16_single_image.png")};
            }
        }

        /// <summary>
        /// Gets the tree node text.
        /// </summary>
        public override string TreeNodeText
        {
            get
            {
                return _stringResourceManager.GetString("SystemControlTreeNodeText", CultureInfo.CurrentUICulture);
            }
        }

        /// <summary>
        /// Gets the view item type.
        /// </summary>
        public override Type ViewItemType
        {
            get
            {
                return typeof(ImageViewItem);
            }
        }

        /// <summary>
        /// Generates a new view item associated with this content type.
        /// </summary>
        public override ViewItemBase GenerateViewItem()
        {
            // Each new tile gets a fresh identifier; the overload below shows the picker dialog.
            return GenerateViewItem(Guid.NewGuid());
        }

        /// <summary>
        /// Generates a new view item associated with this content type and
        /// gives it the specified unique identifier.
        /// </summary>
        /// <param name="uniqueIdentifier">Unique identifier for the view item.</param>
        public override ViewItemBase GenerateViewItem(Guid uniqueIdentifier)
        {
            var openfileDialog = new OpenFileDialog();
            openfileDialog.Filter = ImageContentFilter;
            // The dialog result is ignored; cancel is detected by the empty file name below.
            openfileDialog.ShowDialog();

            // Empty name means the user cancelled or chose nothing; callers then get null and no
            // tile is added.
            if (openfileDialog.FileName != "")
            {
                return new ImageViewItem(uniqueIdentifier) { ImageFileName = openfileDialog.FileName };
            }
            return null;
        }

        /// <summary>
        /// This returns an implementation of ContentHolderBase that is associated with this content type.
        /// </summary>
        /// <param name="viewItem">The view item.</param>
        /// <param name="workroom">The workroom.</param>
        public override ContentHolderBase GenerateContentHolder(ViewItemBase viewItem, IWorkroom workroom)
        {
            return new ImageContentHolder(viewItem, workroom);
        }

        /// <summary>
        /// This returns an implementation of ContentPropertiesControlBase that is associated with this content type.
        /// </summary>
        public override ContentPropertiesControlBase GeneratePropertiesControl(ViewItemBase viewItem, IWorkroom workroom)
        {
            // No properties control is offered for this type; callers get null.
            return null;
        }

        /// <summary>
        /// Acceptor for the visitor pattern implementation.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override object AcceptVisitor(IContentTypeVisitor visitor)
        {
            return visitor.Visit(this);
        }

        /// <summary>
        /// Picture tiles are always included when layouts are exported.
        /// </summary>
        public bool IncludeInExport { get { return true; } }
    }
}
