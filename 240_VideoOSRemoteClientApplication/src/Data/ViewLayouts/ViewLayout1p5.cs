using System;
using System.Drawing;

using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Data.ViewLayout;

namespace VideoOS.RemoteClient.Application.Data.ViewLayouts
{
    /// <summary>
    /// 1 by 5 layout
    /// </summary>
    public class ViewLayout1p5: ViewLayoutBase
    {
        private static readonly string Name = "1 + 5";
        /// <summary>
        /// Static array holding all the different view positions of the defined view layout
        /// </summary>
        protected static Rectangle[] _viewLayoutArray;
        /// <summary>
        /// The view layout icon source
        /// </summary>
        protected static VideoOSIconBitmapSource _viewLayoutIconSource = null;

        /// <summary>
        /// Initializes static members of the <see cref="ViewLayout1p5"/> class.
        /// </summary>
        static ViewLayout1p5()
        {
            // Coordinates are on a 1000 x 1000 grid, with cells of 333 making a 3 x 3 grid. Six
            // tiles are placed, so the array length must stay 6.
            _viewLayoutArray = new Rectangle[6];
            // The large tile covers 2 x 2 cells in the top-left corner (666 by 666).
            _viewLayoutArray[0] = new Rectangle(0, 0, 666, 666);
            // The right column beside the large tile is filled first, at y = 0 and y = 333.
            _viewLayoutArray[1] = new Rectangle(666, 0, 333, 333);
            _viewLayoutArray[2] = new Rectangle(666, 333, 333, 333);
            // Next the bottom row, at x = 0, 333 and 666. Tiles stop at 999, leaving a one-unit
            // gap at the right and bottom edges.
            _viewLayoutArray[3] = new Rectangle(0, 666, 333, 333);
            _viewLayoutArray[4] = new Rectangle(333, 666, 333, 333);
            _viewLayoutArray[5] = new Rectangle(666, 666, 333, 333);
            // The icon is loaded once for the type, and the URI must match the embedded resource.
            _viewLayoutIconSource = ViewLayoutBase.ConvertToIconBitmapSource(new Uri(@"pack://application:,,,/VideoOS.RemoteClient.Application;component/Data/ViewLayouts/resources/View Layout 1+5 16 n p.png"));
        }

        /// <summary>
        /// Identifier for the layout. On XML files, the guid is GUID in AttributeId.
        /// </summary>
        /// <value></value>
        public override Guid Id
        {
            // A fixed identifier used to find this layout again in stored data; it must not
            // change.
            get { return new Guid("8F62B5AC-6036-4115-AEC2-1DE3F9708A5A"); }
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
                // Six tiles.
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
