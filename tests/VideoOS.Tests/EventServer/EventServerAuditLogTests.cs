/*
 * Checks that the event server's audit logger writes one localized entry when a map is created.
 * EntryLogger stands in for the logging sink and keeps each entry's structured state as a
 * dictionary from field name to value. A LocalizedLogger wraps it with the invariant culture. The
 * audit logger is constructed by reflection, because the test takes the log client's type from the
 * constructor's second parameter instead of naming it. The server configuration manager's private
 * static Init must run before the log call, as at the event server's start. The test then calls
 * LogInsertElement for a faked map and user and reads the fields of the single captured entry.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Extensions.Logging;
using VideoOS.Common.ServerLog;
using VideoOS.Common.UserAuthentication;
using VideoOS.Event.Server.Communication;
using VideoOS.EventServer.Alarms.Domain.Repository;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Common.Infrastructure.Communication;
using VideoOS.EventServer.Maps.Domain.Entities;
using VideoOS.EventServer.Maps.Domain.Repository;
using VideoOS.EventServer.Utils.AuditLog;
using Xunit;

namespace VideoOS.Tests.EventServer
{
    public class EventServerAuditLogTests
    {
        private sealed class EntryLogger : ILogger
        {
            public readonly List<Dictionary<string, object>> Entries = new List<Dictionary<string, object>>();

            /// <summary>
            /// No scope object is returned, because entries are checked without scopes.
            /// </summary>
            public IDisposable BeginScope<TState>(TState state) => null;

            /// <summary>
            /// Every level is enabled, so no entry is filtered out before Log runs.
            /// </summary>
            public bool IsEnabled(LogLevel logLevel) => true;

            public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
            {
                // The state is cast to key/value pairs and copied into a dictionary. An entry
                // whose state is not such a sequence throws InvalidCastException here.
                Entries.Add(((IEnumerable<KeyValuePair<string, object>>)state).ToDictionary(i => i.Key, i => i.Value));
            }
        }

        // The event server's audit logger, as the maps domain calls it for a new map: the localized
        // entry names its fields and describes the map in the log tables' words.
        [Fact]
        public void ANewMapIsWrittenToTheAuditLogWithItsFieldsAndDescription()
        {
            var written = new EntryLogger();
            // Property getters are faked by their accessor names. The id is a new GUID string and
            // the type is the map type.
            ITypeIdStorage id = new InterfaceFake<ITypeIdStorage>().On("get_Id", a => Guid.NewGuid().ToString()).On("get_Type", a => VisualElementObjectTypes.Map).Object;
            // The map's Name is what the entry's description must contain.
            IVisualElementStorage map = new InterfaceFake<IVisualElementStorage>().On("get_ID", a => id).On("get_Name", a => "Lobby").Object;
            IUser user = new InterfaceFake<IUser>().On("get_Type", a => UserType.VmsWindowsUser).On("get_Name", a => "operator").On("get_Location", a => "127.0.0.1").Object;
            // The log server's client (244), whose name a copy in 119 also takes.
            object logClient = Activator.CreateInstance(typeof(AuditLogger).GetConstructors().Single().GetParameters()[1].ParameterType);
            // Arguments follow the constructor's parameter order: the server controller, the log
            // client, the localized logger, a new GUID, the registered services, the element
            // database, the temp path and a host name.
            var auditLogger = (AuditLogger)Activator.CreateInstance(typeof(AuditLogger), new InterfaceFake<IServerController>().Object, logClient,
                new LocalizedLogger(written, CultureInfo.InvariantCulture), Guid.NewGuid(), new ServerRegisteredServices(), new InterfaceFake<IVisualElementStorageDatabase>().Object,
                Path.GetTempPath(), "esHost");

            // As the event server's start does: the configuration manager, where the central log finds no log server here.
            typeof(ServerConfigManager).GetMethod("Init", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null,
                new object[] { new InterfaceFake<IStatusRepository>().Object, new InterfaceFake<IServerController>().Object, new InterfaceFake<IItemRepository>().Object });

            // The map is logged as a new element for the single faked user.
            auditLogger.LogInsertElement(new[] { user }, map);

            Assert.Equal("", auditLogger.LastError);
            // Exactly one entry must have been written for one created map.
            Dictionary<string, object> entry = Assert.Single(written.Entries);
            Assert.Equal("Audit", entry["Log type"]);
            Assert.Equal("MapCreated", entry["Log entry ID"]);
            Assert.Equal("Map", entry["Resource type"]);
            // The description is built from the resource type and the map's name.
            Assert.Equal("Map Lobby created", entry["Description"]);
        }
    }
}
