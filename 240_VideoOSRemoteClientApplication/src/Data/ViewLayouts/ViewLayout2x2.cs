using System;
using System.Drawing;

using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Data.ViewLayout;

namespace VideoOS.RemoteClient.Application.Data.ViewLayouts
{
    /// <summary>
    /// 2 by 2 layout
    /// </summary>
    public class ViewLayout2x2: ViewLayoutBase
    {
        private static readonly string Name = "2 x 2";
        /// <summary>
        /// Static array holding all the different view positions of the defined view layout
        /// </summary>
        protected static Rectangle[] _viewLayoutArray;
        /// <summary>
        /// The view layout icon source
        /// </summary>
        protected static readonly VideoOSIconBitmapSource ViewLayoutIconSource = null;

        /// <summary>
        /// Initializes static members of the <see cref="ViewLayout2x2"/> class.
        /// </summary>
        static ViewLayout2x2()
        {
            // Four equal tiles are generated, two by two, rather than listed by hand, so Size
            // follows from the generator's output.
            _viewLayoutArray = ViewLayoutBase.GenerateSquareViewLayout(2, 2);
            // The icon field is readonly, so it can only be set here, once, while the type is
            // initialized. The URI must match the embedded resource.
            ViewLayoutIconSource = ViewLayoutBase.ConvertToIconBitmapSource(new Uri(@"pack://application:,,,/VideoOS.RemoteClient.Application;component/Data/ViewLayouts/resources/View Layout 2x2 16 n p.png"));
        }

        /// <summary>
        /// Identifier for the layout. On XML files, the guid is GUID in AttributeId.
        /// </summary>
        /// <value></value>
        public override Guid Id
        {
            // A fixed identifier used to find this layout again in stored data; it must not
            // change.
            get { return new Guid("6F499FD2-FDDC-4f55-820A-47EAAE4F853A"); }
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
                return ViewLayoutIconSource;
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
                // Taken from the generated array, so it is four.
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
