using VideoOS.Utilities;

namespace VideoOS.Common.Integration.Oem
{
    /// <summary>
    /// Management Failover server resources
    /// </summary>
    public class ManagementFailoverResources : ApplicationResources, IManagementFailoverResources
    {

        /// <summary>
        /// Internal, so instances come only from within this assembly, each given the resource
        /// package it reads from.
        /// </summary>
        internal ManagementFailoverResources(VideoOS.Utilities.OemResource.OemResourcePackage resourcePackage) :
            base(resourcePackage)
        {

        }

        /// <summary>
        /// Name of the Failover Management server aka service
        /// </summary>
        public string FailoverManagementServerName
        {
            // Each getter reads from the package on every call; nothing is cached here.
            get { return GetResourceString("FailoverManagementServerName"); }
        }

        /// <summary>
        /// General term that simplifies the product name. Important that this is not the solution name.
        /// </summary>
        public string FailoverManagementServerNameSimple
        {
            // Must stay distinct from the solution name.
            get { return GetResourceString("FailoverManagementServerNameSimple"); }
        }

        /// <summary>
        /// Product name without the company name
        /// </summary>
        public string ProductNameWithoutCompany
        {
            // Key lookup: renaming a key string here breaks the link to the resource package
            // entry.
            get { return GetResourceString("ProductNameWithoutCompany"); }
        }

        /// <summary>
        /// General term that simplifies the LogServer application name.
        /// </summary>
        public string LogServiceNameSimple
        {
            get { return GetResourceString("LogServiceNameSimple"); }
        }


        /// <summary>
        /// General term that simplifies the product name. Important that this is not the solution name.
        /// </summary>
        public string ManagementServerNameSimple
        {
            // Despite this being the failover class, this reads the shared management server key.
            get { return GetResourceString("ManagementServerNameSimple"); }
        }

        /// <summary>
        /// Name of the Event Server aka service
        /// </summary>
        public string EventServerApplicationNameShort
        {
            // The short event server name, read from the resource package on each call.
            get { return GetResourceString("EventServerApplicationNameShort"); }
        }
    }
}
