/*
 * Defines the 3x3 grid layout in the LayoutGroup4x3 group, built once in the static constructor
 * from the base-class grid helper and shared by every instance.
 */
using System;
using System.Text;
using System.Drawing;
using System.Reflection;
using System.Resources;
using VideoOS.RemoteClient.Data.ViewLayout;


namespace VideoOS.RemoteClient.Application.Data.ViewLayouts
{
    public class ViewLayout3x3 : ViewLayoutBase
    {
        public ViewLayout3x3() { }

        protected static ResourceManager _stringResourceManager;
        protected static System.Drawing.Rectangle[] _viewLayoutArray;
        protected static Image _viewLayoutIcon;

        static ViewLayout3x3()
        {
            Assembly assembly;
            assembly = System.Reflection.Assembly.GetExecutingAssembly();

            string clientName = assembly.GetName().Name;

            _stringResourceManager = new ResourceManager(clientName + ".Data.ViewLayouts.resources.Strings", assembly);
            // This is the same helper the 1x1 and 2x2 layouts use; Size is the length of whatever
            // array it returns.
            _viewLayoutArray = GenerateSquareViewLayout(3, 3);
            // Unlike the 2x2 layout, there is no null check on the icon stream here, so a missing
            // resource makes the static constructor fail.
            _viewLayoutIcon = Image.FromStream(assembly.GetManifestResourceStream(clientName + ".Data.ViewLayouts.resources.View Layout 3x3 16 n p.png"));
        }

        public override System.Guid Id => new Guid("CE64DDC3-D27A-42be-8465-ED780E748E49");

        public override string DisplayName => _stringResourceManager.GetString("ViewLayout3x3Name");

        public override Image Icon => _viewLayoutIcon;

        public override int Size => _viewLayoutArray.Length;

        public override Rectangle[] ViewLayoutArray => _viewLayoutArray;

        public override System.Guid ViewLayoutGroupId => new Guid(ViewLayoutGroupConstants.LayoutGroup4x3);
    }
}
