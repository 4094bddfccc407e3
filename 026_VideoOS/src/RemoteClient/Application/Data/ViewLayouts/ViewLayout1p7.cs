/*
 * Defines a fixed eight-pane layout in the LayoutGroup4x3 group: a large pane at the top left,
 * framed by small panes on its right and below. All state is static and filled once by the static
 * constructor, so the parameterless instance constructor has nothing to set.
 */
using System;
using System.Text;
using System.Drawing;
using System.Reflection;
using System.Resources;
using VideoOS.RemoteClient.Data.ViewLayout;

namespace VideoOS.RemoteClient.Application.Data.ViewLayouts
{
    ///<summary>
    /// 1+7
    /// </summary>
    public class ViewLayout1p7 : ViewLayoutBase
    {
        protected static ResourceManager _stringResourceManager;
        protected static Rectangle[] _viewLayoutArray;
        protected static Image _viewLayoutIcon;

        static ViewLayout1p7()
        {
            Assembly assembly;
            assembly = System.Reflection.Assembly.GetExecutingAssembly();

            string clientName = assembly.GetName().Name;

            _stringResourceManager = new ResourceManager(clientName + ".Data.ViewLayouts.resources.Strings", assembly);

            // The grid uses 250-unit steps. The large pane covers 3 by 3 steps (750 square),
            // indexes 1 to 3 run down the right column at y 0, 250 and 500, and indexes 4 to 7 run
            // along the bottom row at x 0 to 750, giving 1 + 3 + 4 = 8 panes.
            _viewLayoutArray = new Rectangle[8];
            _viewLayoutArray[0] = new Rectangle(0, 0, 750, 750);
            _viewLayoutArray[1] = new Rectangle(750, 0, 250, 250);
            _viewLayoutArray[2] = new Rectangle(750, 250, 250, 250);
            _viewLayoutArray[3] = new Rectangle(750, 500, 250, 250);
            _viewLayoutArray[4] = new Rectangle(0, 750, 250, 250);
            _viewLayoutArray[5] = new Rectangle(250, 750, 250, 250);
            _viewLayoutArray[6] = new Rectangle(500, 750, 250, 250);
            _viewLayoutArray[7] = new Rectangle(750, 750, 250, 250);
            _viewLayoutIcon = Image.FromStream(assembly.GetManifestResourceStream(clientName + ".Data.ViewLayouts.resources.View Layout 1+7 16 n p.png"));
        }

        public override Guid Id => new Guid("5DE4886B-6BB9-42d9-AC32-8575DB337764");

        public ViewLayout1p7() { }


        public override string DisplayName => _stringResourceManager.GetString("ViewLayout1p7Name");

        public override Image Icon => _viewLayoutIcon;

        public override int Size => _viewLayoutArray.Length;

        public override Rectangle[] ViewLayoutArray => _viewLayoutArray;

        public override System.Guid ViewLayoutGroupId => new Guid(ViewLayoutGroupConstants.LayoutGroup4x3);
    }
}
