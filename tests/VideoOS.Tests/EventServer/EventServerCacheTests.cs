extern alias VideoOSShared;

using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging.Abstractions;
using VideoOS.EventServer.Common.Cache;
using VideoOS.EventServer.Common.Cache.StatusSessionServerAction;
using VideoOS.EventServer.Common.ConfigRestApi.Client;
using VideoOS.EventServer.Common.Infrastructure.Communication;
using VideoOS.WebService.Common.ServiceRegistrationService;
using Xunit;
using Wcf = VideoOSShared::VideoOS.Common.Proxy.Server.WCF;

namespace VideoOS.Tests.EventServer
{
    /// <summary>
    /// What the event server's common cache (264) fills from the management server: the registered
    /// services of each server and the disabled hardware.
    /// </summary>
    public class EventServerCacheTests
    {
        [Fact]
        public void ACameraGroupOfTheConfigurationThatTheCommandServiceReadsIsFoundWithItsCameras()
        {
            var cameraId = Guid.NewGuid();
            var groupId = Guid.NewGuid();
            var read = new Wcf.ConfigurationInfo
            {
                ServerId = Guid.NewGuid(),
                Recorders = new[] { new Wcf.RecorderInfo { RecorderId = Guid.NewGuid(), Name = "Recorder", Cameras = new[] { new Wcf.CameraInfo { DeviceId = cameraId, Name = "Door" } } } },
                CameraGroups = new[] { new Wcf.CameraGroupInfo { GroupId = groupId, Name = "Doors", Cameras = new[] { cameraId }, CameraGroups = new Wcf.CameraGroupInfo[0] } }
            };

            var configurationInfo = ManagementServerConfigurationLoader.ToConfigurationInfo(read);
            // The model (064's ServerConfiguration) shares its name with 135's in the tests' global alias.
            var update = typeof(ItemRepository).GetMethod(nameof(ItemRepository.UpdateCameraGroup));
            var repository = new ItemRepository(new InterfaceFake<VideoOS.EventServer.Events.RestApi.Client.IClient>().Object, new InterfaceFake<VideoOS.EventServer.Alarms.Domain.Repository.IStatusRepository>().Object,
                System.Reactive.Linq.Observable.Empty<System.Reactive.EventPattern<object>>(), new InterfaceFake<VideoOS.EventServer.Common.Domain.AuditLog.IAuditLogger>().Object,
                new InterfaceFake<IConfigurationChangedHandler>().Object, null, false, NullLogger.Instance);
            update.Invoke(repository, new[] { Activator.CreateInstance(update.GetParameters()[0].ParameterType, configurationInfo) });

            Assert.Equal(read.ServerId, configurationInfo.ServerId);
            Assert.Equal(new[] { cameraId }, repository.GetCameraIdsByGroupId(groupId).ToArray());
            Assert.Empty(repository.GetCameraIdsByGroupId(Guid.NewGuid()));
        }

        // An item whose Guid another item holds under another id is refused whole: the first item
        // is still the one found by that Guid.
        [Fact]
        public void AnItemWhoseGuidIsHeldUnderAnotherIdIsRefusedWithoutBeingStored()
        {
            var guid = Guid.NewGuid();
            var auditLogger = new InterfaceFake<VideoOS.EventServer.Common.Domain.AuditLog.IAuditLogger>().Object;
            var repository = new ItemRepository(new InterfaceFake<VideoOS.EventServer.Events.RestApi.Client.IClient>().Object, new InterfaceFake<VideoOS.EventServer.Alarms.Domain.Repository.IStatusRepository>().Object,
                System.Reactive.Linq.Observable.Empty<System.Reactive.EventPattern<object>>(), auditLogger, new InterfaceFake<IConfigurationChangedHandler>().Object, null, false, NullLogger.Instance);
            repository.AddItem(new VideoOS.EventServer.Common.Domain.Items.BaseItem(Guid.Empty, VideoOS.EventServer.Common.Domain.Items.ItemType.Camera, "camera-1", "Door", guid, auditLogger, null));

            Assert.Throws<ArgumentException>(() => repository.UpdateItem(Guid.Empty, guid, VideoOS.EventServer.Common.Domain.Items.ItemType.Camera, 0, "Door"));
            Assert.Equal("camera-1", repository.Item(guid.ToString()).Id);
        }

        [Fact]
        public void ASessionToAManagementServerThatDoesNotAnswerEndsUnregisteredAndNotConnected()
        {
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            var port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var serverId = Guid.NewGuid();
            var session = new StatusSessionServer(new ServerRegisteredServices(), new ServerChildSites(),
                new VideoOS.EventServer.Common.Infrastructure.Communication.Data.ServerSessionInfo(serverId) { Address = "127.0.0.1", Port = port },
                serverId, new InterfaceFake<IEventIdList>().Object, new InterfaceFake<VideoOS.EventServer.Common.Infrastructure.Communication.IServerController>().Object,
                new InterfaceFake<VideoOS.EventServer.Common.Domain.AuditLog.IAuditLogger>().Object, new VideoOS.EventServer.Events.Domain.Configuration.EventTypes.EventsTypeCache(NullLogger.Instance),
                new InterfaceFake<IConfigRestApiClient>().Object, new InterfaceFake<IConfigurationChangedHandler>().Object, null, null, null, NullLogger.Instance);
            var outQueue = new VideoOS.EventServer.Common.Infrastructure.XQueue();

            Assert.True(session.Connect(new VideoOS.EventServer.Common.Domain.ConfigHost(serverId, "127.0.0.1", port, "", "", "", VideoOS.EventServer.Common.Domain.ConfigHost.ServerType.XPServer), outQueue, null));
            VideoOS.EventServer.Common.Infrastructure.Msg msg = null;
            for (var i = 0; i < 300 && msg == null; i++, System.Threading.Thread.Sleep(100))
                msg = outQueue.Dequeue();

            Assert.Equal(VideoOS.EventServer.Common.Infrastructure.MessageType.UnRegistered, msg.MessageId);
            Assert.False(session.Connected);
            Assert.Null(session.GetCustomSettingDataGlobal(Guid.NewGuid()));
        }

        [Fact]
        public void RegisteredServicesOfAServerAreFoundByTypeAndEachUpdateIsAnnounced()
        {
            var services = new ServerRegisteredServices();
            int changes = 0;
            services.RegisteredServicesChangedEvent += (s, e) => changes++;
            Guid server = Guid.NewGuid(), logType = Guid.NewGuid();
            var log = new RegisteredServiceInfo(new ServiceInfo { type = logType, instance = Guid.NewGuid(), name = "Log", uri = new[] { "http://127.0.0.1:22337/" } });
            var other = new RegisteredServiceInfo(new ServiceInfo { type = Guid.NewGuid(), instance = Guid.NewGuid(), name = "Other", uri = new string[0] }, "data");

            services.UpdateServiceInfo(server, new[] { log, other });

            IRegisteredServicesProvider provider = services;
            Assert.Equal(1, changes);
            Assert.Equal(new[] { log }, provider.GetServiceInfo(server, logType));
            // An unknown server: no array of all its services, an empty one of a type.
            Assert.Null(provider.GetServiceInfo(Guid.NewGuid()));
            Assert.Empty(provider.GetServiceInfo(Guid.NewGuid(), logType));
        }

        [Fact]
        public void DisabledHardwareIsReadThroughTheConfigurationApiPerRecordingServerAndAFailedReadKeepsTheLast()
        {
            Guid rs1 = Guid.NewGuid(), rs2 = Guid.NewGuid();
            Hardware Hw(Guid rs) => new Hardware { Id = Guid.NewGuid(), Relations = new Relations { Parent = new Relation { Type = "recordingServers", Id = rs } } };
            Hardware a = Hw(rs1), b = Hw(rs2), c = Hw(rs1);
            var api = new InterfaceFake<IConfigRestApiClient>().On(nameof(IConfigRestApiClient.GetDisabledhardwareAsync), args => Task.FromResult(new HardwareArray { Array = new[] { a, b, c } }));
            var provider = new DisabledHardwareProvider(api.Object, NullLogger.Instance);

            provider.Update();

            Assert.Equal(new[] { a, b, c }, provider.AllHardware);
            Assert.Equal(new[] { a, c }, provider.GetHardwareByRs(rs1));

            api.On(nameof(IConfigRestApiClient.GetDisabledhardwareAsync), args => Task.FromException<HardwareArray>(new HttpRequestException("refused")));
            Assert.Throws<HttpRequestException>(() => provider.Update());
            Assert.Equal(new[] { a, b, c }, provider.AllHardware);
        }
    }
}
