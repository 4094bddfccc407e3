/*
 * Defines a fixed six-pane layout in the LayoutGroup16x9 group: two large panes across the top and
 * four small panes in a row below. The static constructor builds the rectangles, name lookup and
 * icon once for all instances.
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
    /// 2+4 Wide
    /// </summary>
    public class ViewLayout2p4Wide : ViewLayoutBase
    {
        protected static ResourceManager _stringResourceManager;
        protected static Rectangle[] _viewLayoutArray;
        protected static Image _viewLayoutIcon;

        static ViewLayout2p4Wide()
        {
            Assembly assembly;
            assembly = System.Reflection.Assembly.GetExecutingAssembly();

            string clientName = assembly.GetName().Name;

            _stringResourceManager = new ResourceManager(clientName + ".Data.ViewLayouts.resources.Strings", assembly);

            // The top panes are 500 by 666 at x 0 and 500. The bottom row, indexes 2 to 5, holds
            // four 250 by 333 cells at y 666, so widths sum to 1000 and heights to 999.
            _viewLayoutArray = new Rectangle[6];
            _viewLayoutArray[0] = new Rectangle(0, 0, 500, 666);
            _viewLayoutArray[1] = new Rectangle(500, 0, 500, 666);
            _viewLayoutArray[2] = new Rectangle(0, 666, 250, 333);
            _viewLayoutArray[3] = new Rectangle(250, 666, 250, 333);
            _viewLayoutArray[4] = new Rectangle(500, 666, 250, 333);
            _viewLayoutArray[5] = new Rectangle(750, 666, 250, 333);

            _viewLayoutIcon = Image.FromStream(assembly.GetManifestResourceStream(clientName + ".Data.ViewLayouts.resources.View Layout 2+4 Wide 16 n p.png"));
        }

        public ViewLayout2p4Wide() { }

        public override System.Guid Id => new Guid("F4F41DC1-F987-4d74-9246-2D70634D25B0");

        public override string DisplayName => _stringResourceManager.GetString("ViewLayout2p4WideName");

        public override Image Icon => _viewLayoutIcon;

        public override int Size => _viewLayoutArray.Length;

        /// <summary>
        /// The shared array is returned as is, so a caller's edits reach every instance.
        /// </summary>
        public override Rectangle[] ViewLayoutArray => _viewLayoutArray;

        public override System.Guid ViewLayoutGroupId => new Guid(ViewLayoutGroupConstants.LayoutGroup16x9);
    }
}
