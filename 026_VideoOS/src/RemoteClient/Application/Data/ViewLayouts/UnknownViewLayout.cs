/*
 * Provides a one-cell fallback layout with a fixed Id, a localized name and its own icon. The
 * static constructor loads the strings, rectangles and icon once before first use, and every
 * property reads those shared values, so Size is just the length of the generated array.
 */
using System;
using System.Text;
using System.Drawing;
using System.Reflection;
using System.Resources;

namespace VideoOS.RemoteClient.Application.Data.ViewLayouts
{
    public class UnknownViewLayout : ViewLayoutBase
    {
        public UnknownViewLayout() { }

        protected static ResourceManager _stringResourceManager;
        protected static System.Drawing.Rectangle[] _viewLayoutArray;
        protected static Image _viewLayoutIcon;

        static UnknownViewLayout()
        {
            Assembly assembly;
            assembly = System.Reflection.Assembly.GetExecutingAssembly();

            string clientName = assembly.GetName().Name;

            _stringResourceManager = new ResourceManager(clientName + ".Data.ViewLayouts.resources.Strings", assembly);
            _viewLayoutArray = GenerateSquareViewLayout(1, 1);
            _viewLayoutIcon = Image.FromStream(assembly.GetManifestResourceStream(clientName + ".Data.ViewLayouts.resources.View Layout Unknown 16 n p.png"));
        }

        /// <summary>
        /// Parsed from the same literal on every call, so the Id matches across instances and runs.
        /// </summary>
        public override System.Guid Id => new Guid("3c2851c2-38c2-459a-949c-83f26a805078");

        public override string DisplayName => _stringResourceManager.GetString("UnknownViewLayoutName");

        public override Image Icon => _viewLayoutIcon;

        public override int Size => _viewLayoutArray.Length;

        public override Rectangle[] ViewLayoutArray => _viewLayoutArray;
    }
}
