/*
 * Defines a fixed four-pane layout in the LayoutGroup16x9 group: one large pane on the left and
 * three small panes stacked on the right. The geometry, name lookup and icon are built once in the
 * static constructor and shared by every instance.
 */
using System;
using System.Text;
using System.Drawing;
using System.Reflection;
using System.Resources;
using VideoOS.RemoteClient.Data.ViewLayout;

namespace VideoOS.RemoteClient.Application.Data.ViewLayouts
{
    /// <summary>
    /// 1+3 Wide
    /// </summary>
    public class ViewLayout1p3Wide : ViewLayoutBase
    {
        public ViewLayout1p3Wide() { }

        protected static ResourceManager _stringResourceManager;
        protected static System.Drawing.Rectangle[] _viewLayoutArray;
        protected static Image _viewLayoutIcon;

        static ViewLayout1p3Wide()
        {
            Assembly assembly;
            assembly = System.Reflection.Assembly.GetExecutingAssembly();

            string clientName = assembly.GetName().Name;

            _stringResourceManager = new ResourceManager(clientName + ".Data.ViewLayouts.resources.Strings", assembly);

            // On a 1000-unit grid the main pane spans x 0 to 750 at full height. The side panes
            // are 250 by 333 at y 0, 333 and 666, so the last one ends at 999.
            _viewLayoutArray = new System.Drawing.Rectangle[4];
            _viewLayoutArray[0] = new System.Drawing.Rectangle(0, 0, 750, 1000);
            _viewLayoutArray[1] = new System.Drawing.Rectangle(750, 0, 250, 333);
            _viewLayoutArray[2] = new System.Drawing.Rectangle(750, 333, 250, 333);
            _viewLayoutArray[3] = new System.Drawing.Rectangle(750, 666, 250, 333);

            _viewLayoutIcon = Image.FromStream(assembly.GetManifestResourceStream(clientName + ".Data.ViewLayouts.resources.View Layout 1+3 Wide 16 n p.png"));
        }

        public override System.Guid Id => new Guid("05ECB5E7-564A-4192-92B8-2BA99F89081C");

        public override string DisplayName => _stringResourceManager.GetString("ViewLayout1p3WideName");

        public override Image Icon => _viewLayoutIcon;

        public override int Size => _viewLayoutArray.Length;

        /// <summary>
        /// Returns the shared array itself, so changing an element changes it for every instance.
        /// </summary>
        public override Rectangle[] ViewLayoutArray => _viewLayoutArray;

        public override System.Guid ViewLayoutGroupId => new System.Guid(ViewLayoutGroupConstants.LayoutGroup16x9);
    }
}
