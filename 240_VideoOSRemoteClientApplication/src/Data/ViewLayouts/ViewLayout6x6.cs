using System.Drawing;
using System.Reflection;
using System.Resources;

namespace VideoOS.RemoteClient.Application.Data.ViewLayouts
{
    /// <summary>
    /// Defines the built-in 6-by-6 grid layout: the static constructor builds 36 cells and loads
    /// the name resources and icon once per type, and every instance shares them under one fixed Id
    /// in the LayoutGroup4x3 group.
    /// </summary>
    public class ViewLayout6x6 : ViewLayoutBase
    {
        protected static ResourceManager _stringResourceManager;

        protected static Rectangle[] _viewLayoutArray;
        protected static Image _viewLayoutIcon;

        /// <summary>
        /// Resource names come from the executing assembly's name; a failure while loading the
        /// strings or icon makes the type throw TypeInitializationException on first use.
        /// </summary>
        static ViewLayout6x6()
        {
            Assembly assembly = (Assembly.GetExecutingAssembly());
            string baseName = assembly.GetName().Name;

            _stringResourceManager = new ResourceManager(baseName + ".Data.ViewLayouts.resources.Strings", assembly);
            // 1000/6 truncates to 166, so cell 35 (row 5, column 5) is Rectangle(830, 830, 166,
            // 166) and the grid stops at 996, leaving a 4-unit strip on the right and bottom.
            _viewLayoutArray = GenerateSquareViewLayout(6, 6);
            _viewLayoutIcon = Image.FromStream(assembly.GetManifestResourceStream(baseName + ".Data.ViewLayouts.resources.View Layout 6x6 16 n p.png"));
        }

        public ViewLayout6x6()
            : base()
        {
        }

        public override System.Guid Id
        {
            get
            {
                return new System.Guid("{BDDA290A-8413-4b99-B266-B7DB2263A3FE}");
            }
        }

        public override string DisplayName
        {
            get
            {
                // GetString returns null if this key is missing from the Strings resources.
                return _stringResourceManager.GetString("ViewLayout6x6Name");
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
                return new System.Guid(VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutGroupConstants.LayoutGroup4x3);
            }
        }
    }
}
