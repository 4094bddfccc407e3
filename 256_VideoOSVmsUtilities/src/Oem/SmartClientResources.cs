using VideoOS.Utilities.OemResource;

namespace VideoOS.Vms.Utilities.Oem
{
    /// <summary>
    /// Get smart client specific resources.
    /// </summary>
    public class SmartClientResources : ApplicationResources
    {
        /// <summary>Constructor</summary>
        internal SmartClientResources(OemResourcePackage resourcePackage)
            : base(resourcePackage)
        {
        }

        /// <summary>Gets the file version string, VERSION.</summary>
        public override string Version 
        {
            // FullName-style substitutions that use this Version insert an empty string.
            get { return string.Empty; } // smart client is not versioned as usual
        }

        /// <summary>Gets the brand name</summary>
        public string BrandName { get { return GetResourceString("BrandName"); } }
        /// <summary>Gets the client name</summary>
        public string ClientName { get { return GetResourceString("ClientName"); } }
        /// <summary>Gets the player client name</summary>
        public string ClientPlayerName { get { return GetResourceString("ClientPlayerName"); } }
        /// <summary>Gets the company</summary>
        public string Company { get { return GetResourceString("Company"); } }
    }
}
