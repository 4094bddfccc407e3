using System;
using VideoOS.Utilities.OemResource;

namespace VideoOS.Vms.Utilities.Oem
{
    /// <summary>Get servicechannel specific resources.</summary>
    public class ServiceChannelResources : ApplicationResources
    {
        /// <summary>Constructor</summary>
        internal ServiceChannelResources(OemResourcePackage resourcePackage)
            : base(resourcePackage)
        {
        }

        ///<summary>Gets the Servicechannel application name.</summary>
        public string ApplicationName { get { return GetResourceString("ServiceChannelApplicationName"); } }

        ///<summary>
        /// Gets the Servicechannel application full name including company, long name and version.
        ///</summary>
        public string FullName { get { return GetResourceString("ServiceChannelFullName").Replace("SERVICECHANNELVERSION", Version); } }        

        ///<summary>Gets the servicechannel default installation directory.</summary>
        public string DefaultInstallDirectory
        {
            get { return GetResourceString("ServiceChannelInstallDir"); }
        }

        /// <summary>
        /// Overridden so FullName substitutes the ServiceChannel-specific version, not the base
        /// version.
        /// </summary>
        public override String Version
        {
            get
            {
                return GetResourceString("ServiceChannelVersion");
            }
        }
        /// <summary>
        /// A separate resource from Version; the two may differ.
        /// </summary>
        public String ProductVersion
        {
            get
            {
                return GetResourceString("ServiceChannelProductVersion");
            }
        }
    }
}
