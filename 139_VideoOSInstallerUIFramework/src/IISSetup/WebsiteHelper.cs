/*
 * Builds the management app address from a website port and stores it, together with the port, in
 * the shared GlobalData install settings. The host is "localhost" unless the MANAGEMENTAPPHOST
 * setting overrides it.
 */
using VideoOS.Installer.Common;


namespace VideoOS.Installer.UI.Framework.IISSetup
{
    public static class WebsiteHelper
    {
        public static void UpdateManagementAppSettings(int webSitePort)
        {
            var installData = GlobalData.ToDict();            

            var b = new System.UriBuilder();
            b.Host = "localhost";
            b.Port = webSitePort;
            b.Scheme = "http";

            if (installData.ContainsKey("MANAGEMENTAPPHOST"))
            {
                string configuredAppName = installData["MANAGEMENTAPPHOST"];
                if (configuredAppName.Contains("http://"))  configuredAppName = configuredAppName.Replace("http://", "");
                b.Host = configuredAppName;
            }

            GlobalData.SetValue("MANAGEMENTAPPNAME", b.Uri.ToString(), "IISPageSetup.AfterWebSiteSelected()");
            GlobalData.SetValue("MANAGEMENTAPPPORT", webSitePort.ToString(), "IISSetup.OnBeforeContinue()");

        }

    }
}
