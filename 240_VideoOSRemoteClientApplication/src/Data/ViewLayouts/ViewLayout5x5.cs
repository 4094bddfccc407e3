/*
 * Defines the built-in 5-by-5 grid layout: the static constructor builds 25 cells and loads the
 * name resources and icon once per type, and every instance shares them under one fixed Id in the
 * LayoutGroup4x3 group.
 */
using System.Drawing;
using System.Reflection;
using System.Resources;

namespace VideoOS.RemoteClient.Application.Data.ViewLayouts
{
    public class ViewLayout5x5 : ViewLayoutBase
    {
        protected static ResourceManager _stringResourceManager;

        protected static Rectangle[] _viewLayoutArray;
        protected static Image _viewLayoutIcon;

        static ViewLayout5x5()
        {
            Assembly assembly = (Assembly.GetExecutingAssembly());
            string baseName = assembly.GetName().Name;

            _stringResourceManager = new ResourceManager(baseName + ".Data.ViewLayouts.resources.Strings", assembly);
            // 1000/5 = 200 per side; index 7 is row 1, column 2, giving Rectangle(400, 200, 200,
            // 200), and the 25 cells cover 0 to 1000 exactly.
            _viewLayoutArray = GenerateSquareViewLayout(5, 5);
            _viewLayoutIcon = Image.FromStream(assembly.GetManifestResourceStream(baseName + ".Data.ViewLayouts.resources.View Layout 5x5 16 n p.png"));
        }

        public ViewLayout5x5()
            : base()
        {
        }

        /// <summary>
        /// Only the getter is overridden, so assigning Id through the inherited setter does not
        /// change this value.
        /// </summary>
        public override System.Guid Id
        {
            get
            {
                // CustomId is not overridden, so it returns this same value, which
                // ViewLayoutsManager.TryGetViewLayout compares against.
                return new System.Guid("{D6C1BC0E-9319-4cb4-98D7-80D953CCF6B7}");
            }
        }

        public override string DisplayName
        {
            get
            {
                return _stringResourceManager.GetString("ViewLayout5x5Name");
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
