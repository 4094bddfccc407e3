using System.Drawing;
using System.Resources;

namespace UFilter.Properties
{
    /// <summary>
    /// The tab icons of the admin controls (Resources.resx beside this file; the pictures are
    /// missing from the source and stand as blank 16x16 placeholders).
    /// </summary>
    internal static class Resources
    {
        private static readonly ResourceManager ResourceManager =
            new ResourceManager("UFilter.Properties.Resources", typeof(Resources).Assembly);

        internal static Bitmap GeneralSettingsIcon => (Bitmap)ResourceManager.GetObject(nameof(GeneralSettingsIcon));

        internal static Bitmap RoiSettingsIcon => (Bitmap)ResourceManager.GetObject(nameof(RoiSettingsIcon));
    }
}
