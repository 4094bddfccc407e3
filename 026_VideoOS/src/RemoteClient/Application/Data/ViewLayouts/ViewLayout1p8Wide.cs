/*
 * Defines a fixed nine-pane layout in the LayoutGroup16x9 group, with one large pane at the top
 * centre and eight small panes around it. The rectangles, name lookup and icon are built once in
 * the static constructor and shared by all instances.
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
    /// 1+8 Wide
    /// </summary>
    public class ViewLayout1p8Wide : ViewLayoutBase
    {
        protected static ResourceManager _stringResourceManager;
        protected static System.Drawing.Rectangle[] _viewLayoutArray;
        protected static Image _viewLayoutIcon;

        static ViewLayout1p8Wide()
        {
            Assembly assembly;
            assembly = System.Reflection.Assembly.GetExecutingAssembly();

            string clientName = assembly.GetName().Name;

            _stringResourceManager = new ResourceManager(clientName + ".Data.ViewLayouts.resources.Strings", assembly);

            // Panes are listed row by row from the top, so the large pane is index 1, not 0. Index
            // 0 is the top-left cell, 1 is the 500 by 666 pane starting at x 250, 2 is top right,
            // 3 and 4 flank the middle row, and 5 to 8 fill the bottom row. The small cells are
            // 250 by 333.
            _viewLayoutArray = new Rectangle[9];
            _viewLayoutArray[0] = new Rectangle(0, 0, 250, 333);
            _viewLayoutArray[1] = new Rectangle(250, 0, 500, 666);
            _viewLayoutArray[2] = new Rectangle(750, 0, 250, 333);
            _viewLayoutArray[3] = new Rectangle(0, 333, 250, 333);
            _viewLayoutArray[4] = new Rectangle(750, 333, 250, 333);
            _viewLayoutArray[5] = new Rectangle(0, 666, 250, 333);
            _viewLayoutArray[6] = new Rectangle(250, 666, 250, 333);
            _viewLayoutArray[7] = new Rectangle(500, 666, 250, 333);
            _viewLayoutArray[8] = new Rectangle(750, 666, 250, 333);
            _viewLayoutIcon = Image.FromStream(assembly.GetManifestResourceStream(clientName + ".Data.ViewLayouts.resources.View Layout 1+8 Wide 16 n p.png"));
        }

        public ViewLayout1p8Wide() { }

        public override System.Guid Id => new Guid("240578D7-6A67-46dc-8D88-09AAEDD65378");

        public override string DisplayName => _stringResourceManager.GetString("ViewLayout1p8WideName");

        public override Image Icon => _viewLayoutIcon;

        public override int Size => _viewLayoutArray.Length;

        public override Rectangle[] ViewLayoutArray => _viewLayoutArray;

        public override System.Guid ViewLayoutGroupId => new Guid(ViewLayoutGroupConstants.LayoutGroup16x9);
    }
}
