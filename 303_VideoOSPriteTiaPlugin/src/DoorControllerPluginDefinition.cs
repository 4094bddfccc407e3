using System.Collections.Generic;
using VideoOS.Platform.AccessControl.Plugin;

namespace VideoOS.PriteTia.Plugin
{
    /// <summary>
    /// The plugin definition for the Door Controller plugin.
    /// This defines the controllers supported by this plugin and the 
    /// versions of the plugin that contain this controller.
    /// </summary>
    public class DoorControllerPluginDefinition : ACPluginDefinition
    {
        /// <summary>
        /// The unique identifier that defines the type of System these controllers
        /// need to be associated with.
        /// </summary>
        public override System.Guid Id
        {
            // The fixed GUID identifies this system type to the host, so changing it breaks the
            // link with controllers already associated with it.
            get { return new System.Guid("{77B605B5-43D9-4478-A948-80D9E7FFA9F5}"); }
        }

        /// <summary>
        /// The display Name of the controller this plugin supports.
        /// </summary>
        public override string Name
        {
            get { return "PRITETIA Network Door Controller"; }
        }

        /// <summary>
        /// The manufacturer of the controllers supported by this plugin.
        /// </summary>
        public override string Manufacturer
        {
            get { return "Northwind Vision Ltd"; }
        }

        /// <summary>
        /// The version string of this plugin.
        /// </summary>
        public override string VersionString
        {
            get
            {
                int build;
                if (!int.TryParse(AssemblyInfo.Revision, out build) || build <= 0 || build >= 27)
                {
                    return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.{1}", AssemblyInfo.Major, AssemblyInfo.Minor);
                }

                // A revision from 1 to 26 becomes a letter suffix: 97 is 'a', so revision 2 gives
                // "1.0b". Anything that isn't a number, or is 0 or 27 and above, falls back to
                // "Major.Minor" so the suffix stays within 'a' to 'z'.
                return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.{1}{2}", AssemblyInfo.Major, AssemblyInfo.Minor, (char)(97 + build - 1));
            }
        }


        /// <summary>
        /// The list of ACPlugins that are available for this version of the definition
        /// </summary>
        public override List<ACPlugin> ACPlugins
        {
            get { return _accessControlPlugins; }
        }

        private List<ACPlugin> _accessControlPlugins = new List<ACPlugin>();

        /// <summary>
        /// Initialize is called after the definition has been created and the definition has been connected to its
        /// correct Environment to report events
        /// </summary>
        public override void Init()
        {
            // Init adds one plugin per call, so calling it twice without Close would list the
            // plugin twice.
            _accessControlPlugins.Add(new DoorControllerPlugin());
        }

        /// <summary>
        /// The plugin is being closed. Free up any resources.
        /// </summary>
        public override void Close()
        {
            // Clearing lets a later Init rebuild the list from empty.
            _accessControlPlugins.Clear();
        }
    }
}
