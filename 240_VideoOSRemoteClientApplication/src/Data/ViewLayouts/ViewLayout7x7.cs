/*
 * Defines the built-in 7-by-7 grid layout: the static constructor builds 49 cells and loads the
 * name resources and icon once per type, and every instance shares them under one fixed Id in the
 * LayoutGroup4x3 group.
 */
using System.Drawing;
using System.Reflection;
using System.Resources;

namespace VideoOS.RemoteClient.Application.Data.ViewLayouts
{
    public class ViewLayout7x7 : ViewLayoutBase
    {
        protected static ResourceManager _stringResourceManager;

        protected static Rectangle[] _viewLayoutArray;
        protected static Image _viewLayoutIcon;

        static ViewLayout7x7()
        {
            Assembly assembly = (Assembly.GetExecutingAssembly());
            string baseName = assembly.GetName().Name;

            _stringResourceManager = new ResourceManager(baseName + ".Data.ViewLayouts.resources.Strings", assembly);
            // 1000/7 truncates to 142; cell 48 (row 6, column 6) is Rectangle(852, 852, 142, 142),
            // so the grid ends at 994.
            _viewLayoutArray = GenerateSquareViewLayout(7, 7);
            _viewLayoutIcon = Image.FromStream(assembly.GetManifestResourceStream(baseName + ".Data.ViewLayouts.resources.View Layout 7x7 16 n p.png"));
        }

        public ViewLayout7x7()
            : base()
        {
        }

        public override System.Guid Id
        {
            get
            {
                return new System.Guid("{A8B0EC85-5F87-489b-ADF2-296185BFADD6}");
            }
        }

        public override string DisplayName
        {
            get
            {
                return _stringResourceManager.GetString("ViewLayout7x7Name");
            }
        }

        public override Image Icon
        {
            get
            {
                return _viewLayoutIcon;
            }
        }

        public override int Size
        {
            get
            {
                return _viewLayoutArray.Length;
            }
        }

        public override Rectangle[] ViewLayoutArray
        {
            get
            {
                // ViewLayoutsManager.FindMatchingViewLayout returns this layout only for an array
                // of exactly these 49 rectangles in this order.
                return _viewLayoutArray;
            }
        }

        public override System.Guid ViewLayoutGroupId
        {
            get
            {
                // Each get builds a Guid from the LayoutGroup4x3 constant, the same group the
                // other square grids report.
                return new System.Guid(VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutGroupConstants.LayoutGroup4x3);
            }
        }
    }
}
