using System;
using System.Drawing;

using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Data.ViewLayouts.resources;

namespace VideoOS.RemoteClient.Application.Data.ViewLayouts
{
    /// <summary>
    /// This view layout is added to any custom written loader, when unsure about how to map a particular layout.
    /// </summary>
    public class UnknownViewLayout:ViewLayoutBase
    {
        /// <summary>
        /// Static array holding all the different view positions of the defined view layout
        /// </summary>
        protected static Rectangle[] _viewLayoutArray;
        /// <summary>
        /// The view layout icon source
        /// </summary>
        protected static VideoOSIconBitmapSource _viewLayoutIconSource = null;

        /// <summary>
        /// Initializes static members of the <see cref="UnknownViewLayout"/> class.
        /// </summary>
        static UnknownViewLayout()
        {
            // A single tile filling the whole area, so a layout that cannot be mapped still shows
            // one camera.
            _viewLayoutArray = ViewLayoutBase.GenerateSquareViewLayout(1, 1);
            // The icon is loaded once for all instances. The pack URI must match the resource path
            // inside the assembly, or the load fails while the type is being initialized.
            _viewLayoutIconSource = ViewLayoutBase.ConvertToIconBitmapSource(new Uri(@"pack://application:,,,/VideoOS.RemoteClient.Application;component/Data/ViewLayouts/resources/View Layout Unknown 16 n p.png"));
        }

        /// <summary>
        /// Identifier for the layout. On XML files, the guid is GUID in AttributeId.
        /// </summary>
        /// <value></value>
        public override Guid Id
        {
            // A fixed identifier lets the fallback be matched again when it is stored and loaded;
            // changing it would break that matching.
            get { return new Guid("3c2851c2-38c2-459a-949c-83f26a805078"); }
        }

        /// <summary>
        /// Displays the name of the layout
        /// </summary>
        /// <value></value>
        public override string DisplayName
        {
            get { return Strings.UnknownViewLayoutName; }
        }

        /// <summary>
        /// Specifies the source object for the view layout icon
        /// </summary>
        /// <value></value>
        public override VideoOSIconBitmapSource IconSource
        {
            get
            {
                return _viewLayoutIconSource;
            }
        }

        /// <summary>
        /// For the layout size.
        /// </summary>
        /// <value></value>
        public override int Size
        {
            get
            {
                // Derived from the array, so the size always equals the tile count (one here).
                return _viewLayoutArray.Length;
            }
        }

        /// <summary>
        /// All different layout positions as array.
        /// </summary>
        /// <value></value>
        public override Rectangle[] ViewLayoutArray
        {
            // The shared static array is returned, so changes to its elements affect every
            // instance.
            get { return _viewLayoutArray; }
        }
    }
}
