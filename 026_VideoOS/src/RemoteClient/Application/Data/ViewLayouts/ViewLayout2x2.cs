/*
 * Defines the 2x2 grid layout in the LayoutGroup4x3 group; the static constructor builds the name
 * lookup, grid rectangles and icon once for all instances.
 */
using System;
using System.Text;
using System.Drawing;
using System.Reflection;
using System.Resources;
using VideoOS.RemoteClient.Data.ViewLayout;


namespace VideoOS.RemoteClient.Application.Data.ViewLayouts
{
	public class ViewLayout2x2 : ViewLayoutBase
	{
		public ViewLayout2x2() {}

		protected static ResourceManager _stringResourceManager;
		protected static System.Drawing.Rectangle[] _viewLayoutArray;
		protected static Image _viewLayoutIcon;

		static ViewLayout2x2()
		{
			Assembly assembly;
			assembly = System.Reflection.Assembly.GetExecutingAssembly();

			string clientName = assembly.GetName().Name;

			// As in the other layouts, the resource names here are built from the assembly name.
			_stringResourceManager = new ResourceManager(clientName + ".Data.ViewLayouts.resources.Strings", assembly);
			// The rectangles come from the base-class grid helper, which the 1x1 and 3x3 layouts
			// also call with other sizes.
			_viewLayoutArray = GenerateSquareViewLayout(2, 2);

            System.IO.Stream iconFile = assembly.GetManifestResourceStream(clientName + ".Data.ViewLayouts.resources.View Layout 2x2 16 n p.png");
            // Unlike the other fixed layouts, a missing icon resource leaves the icon null instead
            // of passing a null stream to Image.FromStream, so Icon can return null.
            if (iconFile != null)
            {
                _viewLayoutIcon = Image.FromStream(iconFile);
            }
        }

		public override System.Guid Id => new Guid("6F499FD2-FDDC-4f55-820A-47EAAE4F853A");

	    public override string DisplayName => _stringResourceManager.GetString("ViewLayout2x2Name");

        public override Image Icon => _viewLayoutIcon;

        public override int Size => _viewLayoutArray.Length;

        public override Rectangle[] ViewLayoutArray => _viewLayoutArray;

        public override System.Guid ViewLayoutGroupId => new Guid(ViewLayoutGroupConstants.LayoutGroup4x3);
    }
}
