/*
 * Serves a fixed, in-memory set of server types, servers, camera groups and cameras through the
 * dashboard data provider interface, plus constant token, report and culture settings. Ids come
 * from two GUID lists generated for each instance. The lazily built Servers and Cameras arrays
 * read those lists on first access, and the lookup methods hand back those same cached objects.
 * The state collections passed to the lookup methods are never read, so results depend only on the
 * type, group or id given.
 */
using System;
using System.Collections.Generic;
using VideoOS.Common.State;
using VideoOS.Common.Definition;
using System.Linq;

namespace VideoOS.UI.Common.WPF.Dashboard
{
    public class DummyDashboardDataProvider : IDashboardDataProviderExtended
    {
        /// <summary>
        /// Holds seven new GUIDs per provider instance, so two providers never share camera ids.
        /// Cameras reads indexes 0 to 5 on first access, so replacing entries before that changes
        /// the ids the cameras get.
        /// </summary>
        public List<Guid> CameraGuids = new List<Guid>(new Guid[] { Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid() });
        /// <summary>
        /// Holds seven new GUIDs per instance, one for each Servers entry by index. GetServer
        /// matches ServerInstanceId against these, so a caller must take the id from this list to
        /// find a server.
        /// </summary>
        public List<Guid> KnownServerIds = new List<Guid>(new Guid[] { Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid() });

        private Server[] _servers;
        /// <summary>
        /// Built on first read and cached in _servers, so every later lookup sees the same Server
        /// objects and any state a caller has set on them.
        /// </summary>
        private Server[] Servers {
            get
            {
                // The entries without GPU values leave GPUDecoding, GPUMemory and GPURendering at
                // their defaults. The type ids repeat the GUID strings returned by GetServerTypes.
                return _servers ?? (_servers = new[]
                {
                    new Server{Id=KnownServerIds[0], Name = "My Computer", ServerType =  new ServerType(){ServerTypeId = new Guid("2D275C3A-50BC-4435-B0AD-ED3381FEDC1D"), Name = "Management Server"},CpuUsage = State.Ok, MemoryAvailable = State.Ok, FreeSpace = State.NotAvailable, RetentionTime = State.NotAvailable, ServiceAvailable = State.NotAvailable, ServerOnline = State.Ok},
                    new Server{Id=KnownServerIds[1], Name = "Server 1", ServerType =  new ServerType(){ServerTypeId = new Guid("2B2D3601-5857-44A3-880F-BE7957B5B27E"), Name = "Recording Server"},CpuUsage = State.Ok, GPUDecoding = State.Ok, GPUMemory = State.Ok, GPURendering = State.Ok, MemoryAvailable = State.Ok, FreeSpace = State.Ok, RetentionTime = State.Ok, ServiceAvailable = State.Ok, ServerOnline = State.Ok},
                    new Server{Id=KnownServerIds[2], Name = "Server 2", ServerType =  new ServerType(){ServerTypeId = new Guid("2B2D3601-5857-44A3-880F-BE7957B5B27E"), Name = "Recording Server"},CpuUsage = State.Warning, GPUDecoding = State.Ok, GPUMemory = State.Ok, GPURendering = State.Ok, MemoryAvailable = State.Ok, FreeSpace = State.Warning, RetentionTime = State.Ok, ServiceAvailable = State.Ok, ServerOnline = State.Ok},
                    new Server{Id=KnownServerIds[3], Name = "Server 3", ServerType =  new ServerType(){ServerTypeId = new Guid("2B2D3601-5857-44A3-880F-BE7957B5B27E"), Name = "Recording Server"},CpuUsage = State.Warning, GPUDecoding = State.Ok, GPUMemory = State.Ok, GPURendering = State.Ok, MemoryAvailable = State.Ok, FreeSpace = State.Ok, RetentionTime = State.Error, ServiceAvailable = State.Ok, ServerOnline = State.Ok},
                    new Server{Id=KnownServerIds[4], Name = "My Computer", ServerType = new ServerType(){ServerTypeId = new Guid("08AB8F23-9AEF-4298-9CAA-F39259FE7CDA"), Name = "Event Server"},CpuUsage = State.Ok, MemoryAvailable = State.Ok, FreeSpace = State.NotAvailable, RetentionTime = State.NotAvailable, ServiceAvailable = State.Ok, ServerOnline = State.Ok},
                    new Server{Id=KnownServerIds[5], Name = "My Computer", ServerType = new ServerType(){ServerTypeId = new Guid("7510BBAE-DBA5-4C2E-B037-74A0222484C6"), Name = "Mobile Server"},CpuUsage = State.Ok, MemoryAvailable = State.Ok, FreeSpace = State.NotAvailable, RetentionTime = State.NotAvailable, ServiceAvailable = State.NotAvailable, ServerOnline = State.Error},
                    new Server{Id=KnownServerIds[6], Name = "My Computer", ServerType = new ServerType(){ServerTypeId = new Guid("002B1B2F-0817-4592-8C62-2FE5107C160C"), Name = "Log Server"},CpuUsage = State.Ok, MemoryAvailable = State.Ok, FreeSpace = State.NotAvailable, RetentionTime = State.NotAvailable, ServiceAvailable = State.NotAvailable, ServerOnline = State.Ok},
                });
            }
        }
        private Camera[] _cameras;
        /// <summary>
        /// Cached on first read like Servers, so GetCameras and GetCamera return the same Camera
        /// instances. Because Camera raises change notifications, edits made through one reference
        /// show in any view bound to it. ServerOnline, CameraState and CameraDetailedState are not
        /// set and keep their default values.
        /// </summary>
        private Camera[] Cameras {
            get
            {
                return _cameras ?? (_cameras = new[]
                {
                    new Camera{Id=CameraGuids[0], Name = "Camera 1", LiveFps = State.Ok, RecordingFps = State.Ok, UsedSpace = State.Ok},
                    new Camera{Id=CameraGuids[1], Name = "Camera 2", LiveFps = State.Warning, RecordingFps = State.Error, UsedSpace = State.Ok},
                    new Camera{Id=CameraGuids[2], Name = "Camera 3", LiveFps = State.Error, RecordingFps = State.Error, UsedSpace = State.Error},
                    new Camera{Id=CameraGuids[3], Name = "Camera 4", LiveFps = State.Warning, RecordingFps = State.Error, UsedSpace = State.Ok},
                    new Camera{Id=CameraGuids[4], Name = "Camera 5", LiveFps = State.Warning, RecordingFps = State.Error, UsedSpace = State.Ok},
                    new Camera{Id=CameraGuids[5], Name = "Camera 6", LiveFps = State.Ok, RecordingFps = State.Ok, UsedSpace = State.Ok}
                });
            }
        }

        /// <summary>
        /// Builds a new array on every call, so each caller gets distinct ServerType objects. Of
        /// the six types, the third has an id that no Servers entry uses.
        /// </summary>
        public IEnumerable<ServerType> GetServerTypes()
        {
            return new[]
                       {
                           new ServerType {ServerTypeId = new Guid("2D275C3A-50BC-4435-B0AD-ED3381FEDC1D"), Name = "Management Server"},
                           new ServerType {ServerTypeId = new Guid("2B2D3601-5857-44A3-880F-BE7957B5B27E"), Name = "Recording Servers"},
                           new ServerType {ServerTypeId = new Guid("BA177CB7-5A9B-42B8-988D-CFBA91CA44E3"), Name = "Failover Server"},
                           new ServerType {ServerTypeId = new Guid("08AB8F23-9AEF-4298-9CAA-F39259FE7CDA"), Name = "Event Server"},
                           new ServerType {ServerTypeId = new Guid("7510BBAE-DBA5-4C2E-B037-74A0222484C6"), Name = "Mobile Server"},
                           new ServerType {ServerTypeId = new Guid("002B1B2F-0817-4592-8C62-2FE5107C160C"), Name = "Log Server"},
                       };
        }

        public IEnumerable<Server> GetServers(ServerType type, IEnumerable<IState> currentStates)
        {
            return new Server[0];
        }

        /// <summary>
        /// Matches a server's instance Id against type.ServerInstanceId, not against ServerTypeId.
        /// Returns null when no server has that id, and a null type throws NullReferenceException
        /// inside the lambda.
        /// </summary>
        public Server GetServer(ServerType type, IEnumerable<IState> currentStates)
        {
            return Servers.FirstOrDefault(s => s.Id.Equals(type.ServerInstanceId));
        }

        /// <summary>
        /// Ignores ids and returns three new groups with boxed int ids 1 to 3, leaving Path null.
        /// CameraGroup equality follows Id, so groups from separate calls still compare equal.
        /// </summary>
        public IEnumerable<CameraGroup> GetCameraGroups(Guid[] ids)
        {
            return new []
                       {
                           new CameraGroup{Id=(object)1, Name= "Camera Group 1"},
                           new CameraGroup{Id=(object)2, Name= "Camera Group 2"},
                           new CameraGroup{Id=(object)3, Name= "Camera Group 3"},                
                       };
        }

        /// <summary>
        /// Expects a group from GetCameraGroups. Unboxing Id to int throws NullReferenceException
        /// for a null Id and InvalidCastException for a non-int Id.
        /// </summary>
        public IEnumerable<Camera> GetCameras(CameraGroup group, IEnumerable<IState> states)
        {
            // For example, group Id 2 returns Camera 3, 4 and 5, which are the cached objects at
            // indexes 2 to 4.
            switch ((int)group.Id)
            {
                case 1:
                    return new [] { Cameras[0], Cameras[1], };
                case 2:
                    return new [] { Cameras[2], Cameras[3], Cameras[4], };
                case 3:
                    return new[] { Cameras[5], };
            }
            // Any other int id yields null rather than an empty sequence, so enumerating the
            // result directly would throw.
            return null;
        }

        /// <summary>
        /// Uses First, so an id that matches none of the six cached cameras throws
        /// InvalidOperationException. includeDisabled is not read.
        /// </summary>
        public Camera GetCamera(Guid id, IEnumerable<IState> currentStates, bool includeDisabled)
        {
            return Cameras.First(c => c.Id.Equals(id));	
        }

        /// <summary>
        /// Returns the same constant text on every read, not built from any connection.
        /// </summary>
        public string SecurityToken
        {
            get { return "TOKEN#00000000-0000-0000-0000-000000000000#server01.example//ServerConnector#"; }
        }

        /// <summary>
        /// The report base address and both report flags are constants, so every caller sees the
        /// same report settings.
        /// </summary>
        public String ReportServerBaseUrl
        {
            get { return "http://localhost/Reporting/"; }
        }

        public Boolean LegacyReportServer
        {
            get { return false; }
        }

        public Boolean IsFailoverServerReportAvailable
        {
            get { return true; }
        }

        /// <summary>
        /// Culture and theme names are constants, en-US and Light, on every read.
        /// </summary>
        public String CultureName
        {
            get { return "en-US"; }
        }

        public string ThemeType
        {
            get { return "Light"; }
        }

        public IEnumerable<IPerformanceStateRule> PerformanceStateRules
        {
            get { throw new NotImplementedException(); }
        }

        public IEnumerable<int> CameraConfigTypes
        {
            get { throw new NotImplementedException(); }
        }

        public IEnumerable<int> ServerConfigTypes
        {
            get { throw new NotImplementedException(); }
        }

        public IEnumerable<IConfigurableEntity> GetConfigurableEntities(ConfigurableEntityCategory entityMask =
            ConfigurableEntityCategory.All)
        {
            throw new NotImplementedException();
        }

        public Tuple<bool, T> PermissionsCheckWithHandling<T>(Func<T> callFunctor)
        {
            throw new NotImplementedException();
        }

        public IDashboardSettings DashboardSettings 
        { 
            get 
            { 
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }
    }
}
