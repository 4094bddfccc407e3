/*
 * Defines the built-in 4-by-4 grid layout: the static constructor builds 16 cells and loads the
 * name resources and icon once per type, and every instance shares them under one fixed Id in the
 * LayoutGroup4x3 group.
 */
using System.Drawing;
using System.Reflection;
using System.Resources;

namespace VideoOS.RemoteClient.Application.Data.ViewLayouts
{
    public class ViewLayout4x4 : ViewLayoutBase
    {
        protected static ResourceManager _stringResourceManager;

        protected static Rectangle[] _viewLayoutArray;
        protected static Image _viewLayoutIcon;

        static ViewLayout4x4()
        {
            Assembly assembly = (Assembly.GetExecutingAssembly());
            string baseName = assembly.GetName().Name;

            _stringResourceManager = new ResourceManager(baseName + ".Data.ViewLayouts.resources.Strings", assembly);
            // Each cell is 1000/4 = 250 square; index 6 is row 1, column 2, so Rectangle(500, 250,
            // 250, 250).
            _viewLayoutArray = GenerateSquareViewLayout(4, 4);
            _viewLayoutIcon = Image.FromStream(assembly.GetManifestResourceStream(baseName + ".Data.ViewLayouts.resources.View Layout 4x4 16 n p.png"));
            
        }

        public ViewLayout4x4()
            : base()
        {
        }

        public override System.Guid Id
        {
            get
            {
                return new System.Guid("{AAAEF1E1-F157-4132-ADF7-FBA45FAC722C}");
            }
        }

        public override string DisplayName
        {
            get
            {
                // Looked up on every get, so the text follows the current UI culture.
                return _stringResourceManager.GetString("ViewLayout4x4Name");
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
                // The static array is returned by reference, so changing an element alters the
                // layout for every instance and for ViewLayoutsManager.FindMatchingViewLayout
                // comparisons.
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
