/*
 * Defines the single-cell layout in the LayoutGroup4x3 group; the static constructor builds its
 * name lookup, one-cell grid and icon once, and every property returns those shared values.
 */
using System;
using System.Text;
using System.Drawing;
using System.Reflection;
using System.Resources;
using VideoOS.RemoteClient.Data.ViewLayout;

namespace VideoOS.RemoteClient.Application.Data.ViewLayouts
{
    public class ViewLayout1x1 : ViewLayoutBase
    {
        public ViewLayout1x1() { }

        protected static ResourceManager _stringResourceManager;
        protected static System.Drawing.Rectangle[] _viewLayoutArray;
        protected static Image _viewLayoutIcon;

        static ViewLayout1x1()
        {
            Assembly assembly;
            assembly = System.Reflection.Assembly.GetExecutingAssembly();

            string clientName = assembly.GetName().Name;

            _stringResourceManager = new ResourceManager(clientName + ".Data.ViewLayouts.resources.Strings", assembly);
            _viewLayoutArray = GenerateSquareViewLayout(1, 1);
            // The stream goes straight to Image.FromStream with no null check, so a missing icon
            // resource makes the static constructor throw and leaves the type unusable.
            _viewLayoutIcon = Image.FromStream(assembly.GetManifestResourceStream(clientName + ".Data.ViewLayouts.resources.View Layout 1x1 16 n p.png"));
        }

        /// <summary>
        /// A fixed literal, so this layout keeps the same Id across instances and runs.
        /// </summary>
        public override System.Guid Id => new Guid("B7C02CE1-5F66-4886-B0C8-018224A59621");

        public override string DisplayName => _stringResourceManager.GetString("ViewLayout1x1Name");

        public override Image Icon => _viewLayoutIcon;

        public override int Size => _viewLayoutArray.Length;

        public override Rectangle[] ViewLayoutArray => _viewLayoutArray;

        public override System.Guid ViewLayoutGroupId => new Guid(ViewLayoutGroupConstants.LayoutGroup4x3);
    }
}
