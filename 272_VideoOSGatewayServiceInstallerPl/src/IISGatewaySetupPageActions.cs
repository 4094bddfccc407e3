using VideoOS.Installer.Common;
using VideoOS.Installer.Logging;
using VideoOS.Installer.UI.Framework;
using VideoOS.Installer.UI.Framework.IISSetup;
using VideoOS.Server.Admin.Utilities;

namespace VideoOS.GatewayService.InstallerPlugin
{
    public class IISGatewaySetupPageActions : IISSetupPageActions
    {
        public string Nope { get; set; }

        public IISGatewaySetupPageActions() { }

        public IISGatewaySetupPageActions(string nope)
        {
            this.Nope = nope;
        }
        public override string PageName => "IISSetupPage";

        /// <summary>
        /// With an HTTPS Management Server, running sites are recorded first so that the base
        /// selection can use them.
        /// </summary>
        protected override SiteInfo SelectWebsiteToUse()
        {
            // The match is case-sensitive, so an uppercase scheme skips the step.
            if (GlobalData.TryGetValue("MANAGEMENTSERVERURI", out var managementServerUri) && managementServerUri.StartsWith("https"))
            {
                SetConfiguredIisWebsites();
            }
            return base.SelectWebsiteToUse();
        }
        
        /// <summary>
        /// Reads existing configured IIS sites, and setting the value of the 'ConfiguredSitesIds'.
        /// </summary>
        private void SetConfiguredIisWebsites()
        {
            var iisSites = IisHelper.GetIisWebsites(LogManager.InnerLog);
            string sitesIds = string.Empty;
            foreach (var site in iisSites)
            {
                if (site.Status == IisWebsiteStatus.Valid)
                {
                    // IDs are joined with a trailing separator, for example sites 1 and 3 give
                    // "1;3;". With no site configured for https an empty string is stored.
                    sitesIds += site.Id.ToString() + ";";
                }
            }
            GlobalData.SetValue("ConfiguredSitesIds", sitesIds, "SetupIIS.SelectWebsiteToUse()");
        }
    }
}
