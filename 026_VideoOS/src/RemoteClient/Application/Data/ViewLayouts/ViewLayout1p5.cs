/*
 * Defines a fixed six-pane layout in the LayoutGroup4x3 group: one large pane at the top left,
 * with five small panes along its right side and bottom. The static constructor builds the
 * rectangles, name lookup and icon once, and instances only return them.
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
    /// 1+5
    /// </summary>
    public class ViewLayout1p5 : ViewLayoutBase
    {
        public ViewLayout1p5() { }

        protected static ResourceManager _stringResourceManager;
        protected static System.Drawing.Rectangle[] _viewLayoutArray;
        protected static Image _viewLayoutIcon;

        static ViewLayout1p5()
        {
            Assembly assembly;
            assembly = System.Reflection.Assembly.GetExecutingAssembly();

            string clientName = assembly.GetName().Name;

            _stringResourceManager = new ResourceManager(clientName + ".Data.ViewLayouts.resources.Strings", assembly);

            // On the 1000-unit grid the large pane is 666 square. Indexes 1 and 2 fill the right
            // column at y 0 and 333, and indexes 3 to 5 fill the bottom row at x 0, 333 and 666;
            // each is 333 square, so both edges end at 999.
            _viewLayoutArray = new Rectangle[6];
            _viewLayoutArray[0] = new Rectangle(0, 0, 666, 666);
            _viewLayoutArray[1] = new Rectangle(666, 0, 333, 333);
            _viewLayoutArray[2] = new Rectangle(666, 333, 333, 333);
            _viewLayoutArray[3] = new Rectangle(0, 666, 333, 333);
            _viewLayoutArray[4] = new Rectangle(333, 666, 333, 333);
            _viewLayoutArray[5] = new Rectangle(666, 666, 333, 333);

            _viewLayoutIcon = Image.FromStream(assembly.GetManifestResourceStream(clientName + ".Data.ViewLayouts.resources.View Layout 1+5 16 n p.png"));
        }

        public override System.Guid Id => new Guid("8F62B5AC-6036-4115-AEC2-1DE3F9708A5A");

        public override string DisplayName => _stringResourceManager.GetString("ViewLayout1p5Name");

        public override Image Icon => _viewLayoutIcon;

        public override int Size => _viewLayoutArray.Length;

        public override Rectangle[] ViewLayoutArray => _viewLayoutArray;

        public override System.Guid ViewLayoutGroupId => new Guid(ViewLayoutGroupConstants.LayoutGroup4x3);
    }
}
