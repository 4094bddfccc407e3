/*
 * Supplies incident manager branding from the OEM resource package through the inherited
 * ApplicationResources lookup. The constructor is internal, so instances can only be created
 * within this assembly.
 */
using VideoOS.Utilities;

namespace VideoOS.Common.Integration.Oem
{
    /// <summary>
    /// Incident manager resources
    /// </summary>
    public class IncidentManagerResources : ApplicationResources
    {

        internal IncidentManagerResources(VideoOS.Utilities.OemResource.OemResourcePackage resourcePackage) :
            base(resourcePackage)
        {

        }

        /// <summary>
        /// Name of the application
        /// </summary>
        public string IncidentManagerApplicationName
        {
            // The name is looked up on each read, not cached here.
            get { return GetResourceString("IncidentManagerApplicationName"); }
        }
    }
}
