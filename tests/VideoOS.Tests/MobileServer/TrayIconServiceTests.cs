extern alias MobileServer;

using System.Collections.Specialized;
using System.IO;
using Xunit;
using static VideoOS.Mobile.TrayIconComm.TrayComm;
using InternalConfig = MobileServer::VideoOS.Mobile.Server.Service.Configuration.InternalConfig;
using TrayIconService = MobileServer::VideoOS.Mobile.Server.Service.TrayIconSvc.TrayIconService;

namespace VideoOS.Tests.MobileServer
{
    /// <summary>
    /// The server's side of the tray controller's service, called directly (Mono's WCF has no named-pipe
    /// transport for the tray's calls): its answers come from the server's configuration file sections.
    /// </summary>
    public class TrayIconServiceTests
    {
        [Fact]
        public void ThePortVersionAndExportFolderAnswersAreTheServersOwn()
        {
            var exports = Path.Combine(Path.GetTempPath(), "TrayIconServiceTests");
            InternalConfig.Config.HttpMetaChannel.Address.InitFromCollection(new NameValueCollection { { "Ip", "127.0.0.1" }, { "Port", "18081" }, { "Enabled", "True" } });
            InternalConfig.Config.ExportSettings.Location.InitFromCollection(new NameValueCollection { { "ExportsLocation", exports } });
            var service = new TrayIconService();

            Assert.Equal(CommonReturnCode.Ok, service.GetWebClientUrl(out var url));
            Assert.Equal("http://localhost:18081/", url);
            Assert.Equal("22-3-0-1", service.GetServerVersion('-'));
            Assert.Equal(CommonReturnCode.Ok, service.GetExportDirectory(out var folder));
            Assert.Equal(exports, folder);
        }
    }
}
