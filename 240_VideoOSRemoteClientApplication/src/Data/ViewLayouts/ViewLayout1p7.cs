using System;
using System.Drawing;

using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Data.ViewLayout;

namespace VideoOS.RemoteClient.Application.Data.ViewLayouts
{
    /// <summary>
    /// ViewLayout1p7 defines a 1 by 7 cells layout
    /// </summary>
    public class ViewLayout1p7 : ViewLayoutBase
    {
        private static readonly string Name = "1 + 7";
        /// <summary>
        /// Static array holding all the different view positions of the defined view layout
        /// </summary>
        protected static Rectangle[] _viewLayoutArray;
        /// <summary>
        /// The view layout icon source
        /// </summary>
        protected static VideoOSIconBitmapSource _viewLayoutIconSource = null;

        /// <summary>
        /// Initializes static members of the <see cref="ViewLayout1p7"/> class.
        /// </summary>
        static ViewLayout1p7()
        {
            // Coordinates are on a 1000 x 1000 grid with 250 cells, making a 4 x 4 grid. Eight
            // tiles are placed, so the array length must stay 8.
            _viewLayoutArray = new Rectangle[8];
            // The large tile covers 3 x 3 cells (750 by 750) in the top-left corner.
            _viewLayoutArray[0] = new Rectangle(0, 0, 750, 750);
            // The right column beside the large tile comes first, at y = 0, 250 and 500.
            _viewLayoutArray[1] = new Rectangle(750, 0, 250, 250);
            _viewLayoutArray[2] = new Rectangle(750, 250, 250, 250);
            _viewLayoutArray[3] = new Rectangle(750, 500, 250, 250);
            // Then the bottom row, at x = 0, 250, 500 and 750, including the corner cell. The
            // tiles cover the full 1000 x 1000 exactly.
            _viewLayoutArray[4] = new Rectangle(0, 750, 250, 250);
            _viewLayoutArray[5] = new Rectangle(250, 750, 250, 250);
            _viewLayoutArray[6] = new Rectangle(500, 750, 250, 250);
            _viewLayoutArray[7] = new Rectangle(750, 750, 250, 250);
            // The icon is loaded once for the type, and the URI must match the embedded resource.
            _viewLayoutIconSource = ViewLayoutBase.ConvertToIconBitmapSource(new Uri(@"pack://application:,,,/VideoOS.RemoteClient.Application;component/Data/ViewLayouts/resources/View Layout 1+7 16 n p.png"));
        }

        /// <summary>
        /// Identifier for the layout. On XML files, the guid is GUID in AttributeId.
        /// </summary>
        /// <value></value>
        public override Guid Id
        {
            // A fixed identifier used to find this layout again in stored data; it must not
            // change.
            get { return new Guid("5DE4886B-6BB9-42d9-AC32-8575DB337764"); }
        }

        /// <summary>
        /// Displays the name of the layout
        /// </summary>
        /// <value></value>
        public override string DisplayName
        {
            get { return Name; }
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
                // Eight tiles.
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

        /// <summary>
        /// The ViewLayoutGroup that the layout should be attached to
        /// </summary>
        public override Guid ViewLayoutGroupId
        {
            // The layout is listed in the 4:3 group.
            get { return new Guid(ViewLayoutGroupConstants.LayoutGroup4x3); }
        }
    }
}
