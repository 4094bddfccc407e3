/*
 * Defines the built-in 8-by-8 grid layout: the static constructor builds 64 cells and loads the
 * name resources and icon once per type, and every instance shares them under one fixed Id in the
 * LayoutGroup4x3 group.
 */
using System.Drawing;
using System.Reflection;
using System.Resources;

namespace VideoOS.RemoteClient.Application.Data.ViewLayouts
{
    public class ViewLayout8x8 : ViewLayoutBase
    {
        protected static ResourceManager _stringResourceManager;

        protected static Rectangle[] _viewLayoutArray;
        protected static Image _viewLayoutIcon;

        static ViewLayout8x8()
        {
            Assembly assembly = (Assembly.GetExecutingAssembly());
            string baseName = assembly.GetName().Name;

            _stringResourceManager = new ResourceManager(baseName + ".Data.ViewLayouts.resources.Strings", assembly);
            // 1000/8 = 125 divides evenly, so cell 63 (row 7, column 7) is Rectangle(875, 875,
            // 125, 125) and the grid reaches 1000 on both axes.
            _viewLayoutArray = GenerateSquareViewLayout(8, 8);
            _viewLayoutIcon = Image.FromStream(assembly.GetManifestResourceStream(baseName + ".Data.ViewLayouts.resources.View Layout 8x8 16 n p.png"));
        }

        public ViewLayout8x8()
            : base()
        {
        }

        public override System.Guid Id
        {
            get
            {
                return new System.Guid("{EDB95D6D-A010-4450-B60A-9A0C043C3E9A}");
            }
        }

        public override string DisplayName
        {
            get
            {
                return _stringResourceManager.GetString("ViewLayout8x8Name");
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
                // GetViewLayoutCellIndexesSortedByDistance reads this array; from cell 0 with
                // direction Right, cell 1 (125 away) comes first, then cell 9 diagonally below at
                // about 176.8, whose angle of 315 degrees still counts as Right.
                return _viewLayoutArray;
            }
        }


        public override System.Guid ViewLayoutGroupId
        {
            get
            {
                return new System.Guid(VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutGroupConstants.LayoutGroup4x3);
            }
        }
    }
}
