/*
 * Defines the built-in 4-column by 3-row layout: the static constructor builds one shared set of
 * 12 cells and loads the name resources and icon once per type, and every instance returns those
 * shared objects with a fixed Id and group.
 */
using System.Drawing;
using System.Reflection;
using System.Resources;

namespace VideoOS.RemoteClient.Application.Data.ViewLayouts
{
    public class ViewLayout4x3Wide : ViewLayoutBase
    {
        protected static ResourceManager _stringResourceManager;

        /// <summary>
        /// Cells are 1000/4 = 250 wide and 1000/3 = 333 tall; index 5 is row 1, column 1, giving
        /// Rectangle(250, 333, 250, 333), and the rows end at 999.
        /// </summary>
        protected static Rectangle[] _viewLayoutArray;
        protected static Image _viewLayoutIcon;

        /// <summary>
        /// Resource names are built from the executing assembly's name; if loading fails here, the
        /// type throws TypeInitializationException on first use.
        /// </summary>
        static ViewLayout4x3Wide()
        {
            Assembly assembly = (Assembly.GetExecutingAssembly());
            string baseName = assembly.GetName().Name;

            _stringResourceManager = new ResourceManager(baseName + ".Data.ViewLayouts.resources.Strings", assembly);
            //ViewLayout4x3Wide 4x3 wide format
            _viewLayoutArray = GenerateSquareViewLayout(4, 3);
            _viewLayoutIcon = Image.FromStream(assembly.GetManifestResourceStream(baseName + ".Data.ViewLayouts.resources.View Layout 4x3 Wide 16 n p.png"));
        }

        public ViewLayout4x3Wide()
            : base()
        {
        }

        public override System.Guid Id
        {
            get
            {
                return new System.Guid("{6D299029-AB1E-4d04-9FD5-0B13FA265B90}");
            }
        }

        public override string DisplayName
        {
            get
            {
                return _stringResourceManager.GetString("ViewLayout4x3WideName");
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
                return _viewLayoutArray;
            }
        }

        public override System.Guid ViewLayoutGroupId
        {
            get
            {
                // This wide grid is filed under LayoutGroup16x9, unlike the square grids.
                return new System.Guid(VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutGroupConstants.LayoutGroup16x9);
            }
        }
    }
}
