using System;
using System.Drawing;

using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Data.ViewLayout;

namespace VideoOS.RemoteClient.Application.Data.ViewLayouts
{
    /// <summary>
    /// A 1 by 8 Wide layout
    /// </summary>
    public class ViewLayout1p8Wide: ViewLayoutBase
    {
        private static readonly string Name = "1 + 8";
        /// <summary>
        /// Static array holding all the different view positions of the defined view layout
        /// </summary>
        protected static Rectangle[] _viewLayoutArray;
        /// <summary>
        /// The view layout icon source
        /// </summary>
        protected static VideoOSIconBitmapSource _viewLayoutIconSource = null;

        /// <summary>
        /// Initializes static members of the <see cref="ViewLayout1p8Wide"/> class.
        /// </summary>
        static ViewLayout1p8Wide()
        {
            // Coordinates are on a 1000 x 1000 grid with cells 250 wide and 333 high, making 4
            // columns by 3 rows. Nine tiles are placed, so the array length must stay 9.
            _viewLayoutArray = new Rectangle[9];
            // Tiles are listed in reading order, row by row, so the large tile sits at index 1,
            // not index 0.
            _viewLayoutArray[0] = new Rectangle(0, 0, 250, 333);
            // The large tile spans the middle two columns and the top two rows: 500 by 666.
            _viewLayoutArray[1] = new Rectangle(250, 0, 500, 666);
            _viewLayoutArray[2] = new Rectangle(750, 0, 250, 333);
            // The middle row holds only the two outer cells, because the large tile fills its
            // centre.
            _viewLayoutArray[3] = new Rectangle(0, 333, 250, 333);
            _viewLayoutArray[4] = new Rectangle(750, 333, 250, 333);
            // The bottom row holds four cells with tops at 666, so it ends at 999.
            _viewLayoutArray[5] = new Rectangle(0, 666, 250, 333);
            _viewLayoutArray[6] = new Rectangle(250, 666, 250, 333);
            _viewLayoutArray[7] = new Rectangle(500, 666, 250, 333);
            _viewLayoutArray[8] = new Rectangle(750, 666, 250, 333);
            // The icon is loaded once for the type, and the URI must match the embedded resource.
            _viewLayoutIconSource = ViewLayoutBase.ConvertToIconBitmapSource(new Uri(@"pack://application:,,,/VideoOS.RemoteClient.Application;component/Data/ViewLayouts/resources/View Layout 1+8 Wide 16 n p.png"));
        }

        /// <summary>
        /// Identifier for the layout. On XML files, the guid is GUID in AttributeId.
        /// </summary>
        /// <value></value>
        public override Guid Id
        {
            // A fixed identifier used to find this layout again in stored data; it must not
            // change.
            get { return new Guid("240578D7-6A67-46dc-8D88-09AAEDD65378"); }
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
                // Nine tiles.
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
            // The layout is listed in the 16:9 group, which matches its cells being wider than
            // they are tall.
            get { return new Guid(ViewLayoutGroupConstants.LayoutGroup16x9); }
        }
    }
}
