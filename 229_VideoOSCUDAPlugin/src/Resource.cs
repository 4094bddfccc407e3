using System.Drawing;
using System.Resources;

namespace VideoOS.CUDAPlugin
{
    /// <summary>
    /// The plug-in's texts and images (Resource.resx), which its action, options dialog plug-in and
    /// options dialog read.
    /// </summary>
    internal static class Resource
    {
        private static readonly ResourceManager ResourceManager = new ResourceManager("VideoOS.CUDAPlugin.Resource", typeof(Resource).Assembly);

        internal static string ActionText => ResourceManager.GetString("ActionText");

        internal static string OptionsDialogName => ResourceManager.GetString("OptionsDialogName");

        internal static Bitmap warning_16x16 => (Bitmap)ResourceManager.GetObject("warning_16x16");
    }
}
