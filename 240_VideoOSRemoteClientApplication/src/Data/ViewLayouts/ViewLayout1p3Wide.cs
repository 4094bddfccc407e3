using System;
using System.Drawing;

using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Data.ViewLayout;

namespace VideoOS.RemoteClient.Application.Data.ViewLayouts
{
    /// <summary>
    /// 1 by 3 and 16 by 9 layout
    /// </summary>
    public class ViewLayout1p3Wide: ViewLayoutBase
    {
        /// <summary>
        /// A fixed name that is not localized.
        /// </summary>
        private static readonly string Name = "1 + 3";
        /// <summary>
        /// Static array holding all the different view positions of the defined view layout
        /// </summary>
        protected static Rectangle[] _viewLayoutArray;
        /// <summary>
        /// The view layout icon source
        /// </summary>
        protected static VideoOSIconBitmapSource _viewLayoutIconSource = null;

        /// <summary>
        /// Initializes static members of the <see cref="ViewLayout1p3Wide"/> class.
        /// </summary>
        static ViewLayout1p3Wide()
        {
            // Coordinates are on a 1000 x 1000 grid. The array length sets Size, so it must match
            // the number of tiles filled below.
            _viewLayoutArray = new Rectangle[4];
            // The main tile takes the left three quarters at full height: 750 wide and 1000 high.
            _viewLayoutArray[0] = new Rectangle(0, 0, 750, 1000);
            // The right column is 250 wide and is split into three rows of 333. Their tops are at
            // 0, 333 and 666, so the last row ends at 999, not 1000.
            _viewLayoutArray[1] = new Rectangle(750, 0, 250, 333);
            _viewLayoutArray[2] = new Rectangle(750, 333, 250, 333);
            _viewLayoutArray[3] = new Rectangle(750, 666, 250, 333);
            // The icon is loaded once in the static constructor, and the URI must name a resource
            // that is really in the assembly.
            _viewLayoutIconSource = ViewLayoutBase.ConvertToIconBitmapSource(new Uri(@"pack://application:,,,/VideoOS.RemoteClient.Application;component/Data/ViewLayouts/resources/View Layout 1+3 Wide 16 n p.png"));
        }

        /// <summary>
        /// Identifier for the layout. On XML files, the guid is GUID in AttributeId.
        /// </summary>
        /// <value></value>
        public override Guid Id
        {
            // A fixed identifier used to find this layout again in stored data; it must not
            // change.
            get { return new Guid("05ECB5E7-564A-4192-92B8-2BA99F89081C"); }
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
                // Four tiles, taken from the array length.
                return _viewLayoutArray.Length;
            }
        }

        /// <summary>
        /// All different layout positions as array.
        /// </summary>
        /// <value></value>
        public override Rectangle[] ViewLayoutArray
        {
            // The shared static array is returned, so changes to its elements are seen by every
            // instance.
            get { return _viewLayoutArray; }
        }

        /// <summary>
        /// The ViewLayoutGroup that the layout should be attached to
        /// </summary>
        public override Guid ViewLayoutGroupId
        {
            // The layout is listed in the 16:9 group, so its tiles are meant for a wide area.
            get { return new Guid(ViewLayoutGroupConstants.LayoutGroup16x9); }
        }
    }
}
