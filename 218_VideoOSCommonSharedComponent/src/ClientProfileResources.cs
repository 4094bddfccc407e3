using System.Globalization;
using System.Resources;

namespace VideoOS.Common.SharedComponent
{
    /// <summary>
    /// The client profile texts (setting names, values and warnings by their localization ids).
    /// </summary>
    internal static class ClientProfileResources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("VideoOS.Common.SharedComponent.ClientProfileResources", typeof(ClientProfileResources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static CultureInfo Culture { get; set; }
    }
}
