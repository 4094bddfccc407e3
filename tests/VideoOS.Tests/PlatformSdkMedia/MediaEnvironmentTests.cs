using System;
using VideoOS.Platform;
using VideoOS.Platform.Util;
using Xunit;
using MediaEnvironment = VideoOS.Platform.SDK.Media.Environment;
using SdkEnvironment = VideoOS.Platform.SDK.Environment;

namespace VideoOS.Tests.PlatformSdkMedia
{
    /// <summary>
    /// The SDK's media start: Initialize installs the SDK's media service once.
    /// </summary>
    public class MediaEnvironmentTests
    {
        [Fact]
        public void InitializeInstallsTheSdksMediaServiceWhichSetsUpNoMulticastForAServerItDoesNotHold()
        {
            SdkEnvironment.Initialize();
            InternalMediaService.Instance = new InternalMediaService();

            MediaEnvironment.Initialize();
            InternalMediaService service = InternalMediaService.Instance;
            MediaEnvironment.Initialize();

            Assert.Equal("VideoOS.Platform.SDK.Media.SDKInternalMediaService", service.GetType().FullName);
            Assert.True(service.Initialized);
            Assert.Same(service, InternalMediaService.Instance);
            // A camera of a server that the SDK's configuration does not hold gets no multicast.
            var serverId = new ServerId(ServerId.CorporateRecordingServerType, "127.0.0.1", 1, Guid.NewGuid())
            {
                UserContext = new UserContext { Configuration = VideoOS.Platform.Configuration.Instance }
            };
            Assert.False(service.SetupMulticast(new FQID(serverId, Guid.Empty, Guid.NewGuid(), FolderType.No, Kind.Camera)));
        }
    }
}
