using System;
using VideoOS.Utilities.OemResource;

namespace VideoOS.Vms.Utilities.Oem
{
    /// <summary>Get SQL server specific resources (database).</summary>
    public class SqlServerResources : ApplicationResources
    {
        /// <summary>Constructor</summary>
        internal SqlServerResources(OemResourcePackage resourcePackage): base(resourcePackage)
        {
        }

        /// <summary>Gets the SQL server application name.</summary>
        public string ApplicationName { get { return GetResourceString("DatabaseServerApplicationName"); } }

        /// <summary>
        /// Comment text for the database entry in Add/Remove Programs.
        /// </summary>
        public string AddRemoveProgramComment
        {
            get { return GetResourceString("DatabaseServerAddRemoveProgramComment"); }
        }
        
		/// <summary>Gets the SQL server installation directory.</summary>
        public string DefaultInstallDir
        {
            get { return GetResourceString("DatabaseServerInstallDir"); }
        }

        /// <summary>Gets the full SQL server application name including company, long name and version.</summary>
        public string FullName { get { return GetResourceString("DatabaseServerFullName").Replace("VERSION", OemResources.Instance.App.Version); } }

        /// <summary>Gets the full SQL server installer application name including company, long name and version.</summary>
        public string FullNameInstaller { get { return GetResourceString("DatabaseServerInstallerFullName").Replace("VERSION", OemResources.Instance.App.Version); } }
    }
}
