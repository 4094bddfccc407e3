using System;
using System.Globalization;
using System.Resources;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// Helper to resolve localized display names of view layouts and view layout groups.
    /// </summary>
    public static class ViewLayoutResourceHelper
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new ResourceManager(
                        "VideoOS.Administration.Controls.Properties.ViewLayoutResources",
                        typeof(ViewLayoutResourceHelper).Assembly) { IgnoreCase = true };
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Get the display name of a layout or layout group for the current culture; null when the
        /// resources hold none for its ID.
        /// </summary>
        public static string GetViewLayoutDisplayName(Guid id)
        {
            return ResourceManager.GetString(id.ToString(), CultureInfo.CurrentUICulture);
        }
    }
}
