/*
 * Shape of the well-known URIs JSON reply; Newtonsoft matches its fields to these properties by
 * name.
 */
namespace VideoOS.Installer.Common.Utilities
{
    public class UrisData
    {
        public string ProductVersion { get; set; }
        public string UnsecureManagementServer { get; set; }
        public string SecureManagementServer { get; set; }
        public string IdentityProvider { get; set; }
    }
}
