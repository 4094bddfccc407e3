/*
 * Supplies mobile server and client display names from the OEM resource package. Each property
 * calls the inherited GetResourceString with a fixed key on every read. Instances come only from
 * within this assembly, because the constructor is internal.
 */
using VideoOS.Utilities;

namespace VideoOS.Common.Integration.Oem
{
    /// <summary>
    /// Mobile server resources
    /// </summary>
    public class MobileServerResources : ApplicationResources
    {

        internal MobileServerResources(VideoOS.Utilities.OemResource.OemResourcePackage resourcePackage) :
            base(resourcePackage)
        {

        }

        public string MobileServerName
        {
            // The property name and the key differ: MobileServerName reads the
            // MobileServerApplicationNameShort entry.
            get { return GetResourceString("MobileServerApplicationNameShort"); }
        }

        public string MobileClientName
        {
            get { return GetResourceString("MobileClientProductName"); }
        }

        /// <summary>
        /// The short variants read separate keys; they are not truncations of the full names.
        /// </summary>
        public string MobileClientNameShort
        {
            get { return GetResourceString("MobileClientProductNameShort"); }
        }

        public string WebClientName
        {
            get { return GetResourceString("WebClientProductName"); }
        }

        public string WebClientNameShort
        {
            get { return GetResourceString("WebClientProductNameShort"); }
        }
    }

}
