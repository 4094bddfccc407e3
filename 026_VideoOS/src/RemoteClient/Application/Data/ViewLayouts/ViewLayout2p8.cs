/*
 * Defines a fixed ten-pane layout in the LayoutGroup4x3 group: two large panes across the top half
 * and eight small panes in two rows below. The static constructor fills the rectangles, name
 * lookup and icon once, and the properties return these shared values.
 */
using System;
using System.Text;
using System.Drawing;
using System.Reflection;
using System.Resources;
using VideoOS.RemoteClient.Data.ViewLayout;

namespace VideoOS.RemoteClient.Application.Data.ViewLayouts
{
    public class ViewLayout2p8 : ViewLayoutBase
    {
        public ViewLayout2p8() { }

        protected static ResourceManager _stringResourceManager;
        protected static Rectangle[] _viewLayoutArray;
        protected static Image _viewLayoutIcon;

        static ViewLayout2p8()
        {
            Assembly assembly;
            assembly = System.Reflection.Assembly.GetExecutingAssembly();

            string clientName = assembly.GetName().Name;

            _stringResourceManager = new ResourceManager(clientName + ".Data.ViewLayouts.resources.Strings", assembly);

            // In the top half, indexes 0 and 1 are 500 square at x 0 and 500. In the bottom half,
            // indexes 2 to 5 form the row at y 500 and 6 to 9 the row at y 750; each cell is 250
            // square at x 0, 250, 500 and 750, so the panes tile the 1000 square with no gaps.
            _viewLayoutArray = new Rectangle[10];
            _viewLayoutArray[0] = new Rectangle(0, 0, 500, 500);
            _viewLayoutArray[1] = new Rectangle(500, 0, 500, 500);
            _viewLayoutArray[2] = new Rectangle(0, 500, 250, 250);
            _viewLayoutArray[3] = new Rectangle(250, 500, 250, 250);
            _viewLayoutArray[4] = new Rectangle(500, 500, 250, 250);
            _viewLayoutArray[5] = new Rectangle(750, 500, 250, 250);
            _viewLayoutArray[6] = new Rectangle(0, 750, 250, 250);
            _viewLayoutArray[7] = new Rectangle(250, 750, 250, 250);
            _viewLayoutArray[8] = new Rectangle(500, 750, 250, 250);
            _viewLayoutArray[9] = new Rectangle(750, 750, 250, 250);

            _viewLayoutIcon = Image.FromStream(assembly.GetManifestResourceStream(clientName + ".Data.ViewLayouts.resources.View Layout 2+8 16 n p.png"));
        }

        public override System.Guid Id => new Guid("095E5CC8-B81B-46ae-8BA2-31565F13CD56");

        public override string DisplayName => _stringResourceManager.GetString("ViewLayout2p8Name");

        public override Image Icon => _viewLayoutIcon;

        public override int Size => _viewLayoutArray.Length;

        public override Rectangle[] ViewLayoutArray => _viewLayoutArray;

        public override System.Guid ViewLayoutGroupId => new Guid(ViewLayoutGroupConstants.LayoutGroup4x3);
    }
}
