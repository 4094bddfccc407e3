using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace VideoOS.SearchProviders.MetadataProvider.Properties
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [DebuggerNonUserCode]
    internal class Icons
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Icons()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("VideoOS.SearchProviders.MetadataProvider.Properties.Icons", typeof(Icons).Assembly);
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static Icon Accesscontrol => (Icon)ResourceManager.GetObject("Accesscontrol", resourceCulture);

        internal static Icon Alarm => (Icon)ResourceManager.GetObject("Alarm", resourceCulture);

        internal static Icon Bookmarks => (Icon)ResourceManager.GetObject("Bookmarks", resourceCulture);

        internal static Icon Camera => (Icon)ResourceManager.GetObject("Camera", resourceCulture);

        internal static Icon Cube => (Icon)ResourceManager.GetObject("Cube", resourceCulture);

        internal static Icon Human => (Icon)ResourceManager.GetObject("Human", resourceCulture);

        internal static Icon Mips => (Icon)ResourceManager.GetObject("Mips", resourceCulture);

        internal static Icon Sequence => (Icon)ResourceManager.GetObject("Sequence", resourceCulture);

        internal static Icon Temperature => (Icon)ResourceManager.GetObject("Temperature", resourceCulture);

        internal static Icon Vehicle => (Icon)ResourceManager.GetObject("Vehicle", resourceCulture);
    }
}
