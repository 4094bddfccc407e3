using System;
using System.Drawing;

using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Data.ViewLayout;

namespace VideoOS.RemoteClient.Application.Data.ViewLayouts
{
    /// <summary>
    /// 2 by 8 layout
    /// </summary>
    public class ViewLayout2p8: ViewLayoutBase
    {
        private static readonly string Name = "2 + 8";
        /// <summary>
        /// Static array holding all the different view positions of the defined view layout
        /// </summary>
        protected static Rectangle[] _viewLayoutArray;
        /// <summary>
        /// The view layout icon source
        /// </summary>
        protected static VideoOSIconBitmapSource _viewLayoutIconSource = null;

        /// <summary>
        /// Initializes static members of the <see cref="ViewLayout2p8"/> class.
        /// </summary>
        static ViewLayout2p8()
        {
            // Coordinates are on a 1000 x 1000 grid. The top half holds two 500 by 500 tiles, and
            // the bottom half a 4 x 2 grid of 250 cells. The array length must stay 10.
            _viewLayoutArray = new Rectangle[10];
            // The two large tiles come first, so indexes 0 and 1 are the large positions.
            _viewLayoutArray[0] = new Rectangle(0, 0, 500, 500);
            _viewLayoutArray[1] = new Rectangle(500, 0, 500, 500);
            // The small tiles follow in reading order: the row at y = 500, then the row at y =
            // 750. Together they cover the full area exactly.
            _viewLayoutArray[2] = new Rectangle(0, 500, 250, 250);
            _viewLayoutArray[3] = new Rectangle(250, 500, 250, 250);
            _viewLayoutArray[4] = new Rectangle(500, 500, 250, 250);
            _viewLayoutArray[5] = new Rectangle(750, 500, 250, 250);
            _viewLayoutArray[6] = new Rectangle(0, 750, 250, 250);
            _viewLayoutArray[7] = new Rectangle(250, 750, 250, 250);
            _viewLayoutArray[8] = new Rectangle(500, 750, 250, 250);
            _viewLayoutArray[9] = new Rectangle(750, 750, 250, 250);
            // The icon is loaded once for the type, and the URI must match the embedded resource.
            _viewLayoutIconSource = ViewLayoutBase.ConvertToIconBitmapSource(new Uri(@"pack://application:,,,/VideoOS.RemoteClient.Application;component/Data/ViewLayouts/resources/View Layout 2+8 16 n p.png"));
        }

        /// <summary>
        /// Identifier for the layout. On XML files, the guid is GUID in AttributeId.
        /// </summary>
        /// <value></value>
        public override Guid Id
        {
            // A fixed identifier used to find this layout again in stored data; it must not
            // change.
            get { return new Guid("095E5CC8-B81B-46ae-8BA2-31565F13CD56"); }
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
                // Ten tiles.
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
