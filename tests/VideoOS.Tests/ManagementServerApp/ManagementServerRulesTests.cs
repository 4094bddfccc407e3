/*
 * Tests management server rules through their static helpers and a small fake, each test standing
 * alone. DefinitionXml is a minimal driver definition with one hardware capability, EventHost of
 * type HostType. The settings tests load it afresh because one of them changes the loaded
 * definition. FakeRegisteredServices stands in for the store the data collector resolve reads from
 * and writes to, and records every update it is asked for.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Definition;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;
using VideoOS.Management.Server;
using VideoOS.Management.Server.ConfigurationApi;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation;
using Xunit;
using Task = System.Threading.Tasks.Task;
using CounterState = VideoOS.WebService.Common.DataCollectorService.CounterState;

namespace VideoOS.Tests.ManagementServerApp
{
    /// <summary>
    /// The rules under the management server's jobs: driver settings sent as Configuration API
    /// properties, device permission keys, the data collector resolve of registered services and
    /// the storage retention time forecast.
    /// </summary>
    public class ManagementServerRulesTests
    {
        /// <summary>
        /// The referenceid of HostType is the Guid the tests pass to SettingsUtil.PropertyKey, so
        /// keys built from it match the EventHost capability.
        /// </summary>
        private const string DefinitionXml = @"<definition schemaid=""http://www.VideoOS.example/Driver/Definition/Schema/Version1"">
  <driver id=""5B1A6E0C-7D4F-4C2B-9E3A-1F8D6C5B4A31"" versionid=""1"" number=""30001""><version>1.0</version><name>Test driver</name></driver>
  <types><type name=""HostType"" referenceid=""9F739984-A2C0-4E09-AAB6-97F229E9F208""><typedef typename=""data"" datatype=""string""><data /></typedef></type></types>
  <hardware>
    <implementation><assemblyfilename>Test.dll</assemblyfilename><assemblyclassname>Test.Hardware</assemblyclassname><tag /></implementation>
    <capabilities hwid=""hardware""><capability type=""HostType""><name>EventHost</name></capability></capabilities>
    <devices />
  </hardware>
</definition>";

        [Fact]
        public void DriverSettingPropertiesBecomeSettingsAndUnknownKeysAreErrors()
        {
            MainDefinition definition = MainDefinition.LoadXml(DefinitionXml);
            var hostType = new Guid("9F739984-A2C0-4E09-AAB6-97F229E9F208");
            // Same hardware id and type as a valid key, but a setting name the definition does not
            // declare.
            string unknownKey = SettingsUtil.PropertyKey("hardware", "NoSuchSetting", hostType);
            // The top-level StreamReferenceId property produces no error; only the unknown child
            // key does.
            var item = new ConfigurationItem
            {
                Properties = new[] { new Property { Key = "StreamReferenceId", Value = "x" } },
                Children = new[] { new ConfigurationItem { Properties = new[]
                {
                    new Property { Key = SettingsUtil.PropertyKey("hardware", "EventHost", hostType), Value = "events.local" },
                    new Property { Key = unknownKey, Value = "y" }
                } } }
            };

            // Errors are returned, not thrown, so the valid EventHost value still lands in
            // settings beside the rejected key.
            List<ErrorResult> errors = SettingsUtil.ConvertToDriverSettings(item, definition, out DriverSettings settings);

            Assert.Equal("events.local", settings.Get("hardware", "EventHost"));
            ErrorResult error = Assert.Single(errors);
            Assert.Equal(unknownKey, error.ErrorProperty);
            Assert.Equal("ErrorPropertyInvalid", error.ErrorTextId);
        }

        [Fact]
        public void ReadOnlyPtzConnectionSettingsChangeOnlyOnAPtzEnabledVideoServer()
        {
            MainDefinition definition = MainDefinition.LoadXml(DefinitionXml);
            // Without ptzsettings in the definition, even the PTZ COM port keeps its read-only
            // flag.
            Assert.False(SettingsUtil.ShouldOverrideReadOnlyFlag(definition, TypeReferenceIds.PtzComPort));

            // Enabling PTZ on the loaded definition is enough to allow the override for the COM
            // port, while an unrelated setting such as Fps stays read-only.
            definition.HardwareDefinition.Base.ptzsettings = new VideoOS.Common.Integration.Definition.Schema.hardwareptzsettingsType { enabled = true };
            Assert.True(SettingsUtil.ShouldOverrideReadOnlyFlag(definition, TypeReferenceIds.PtzComPort));
            Assert.False(SettingsUtil.ShouldOverrideReadOnlyFlag(definition, TypeReferenceIds.Fps));
        }

        [Fact]
        public void ADeletedRowIsReadFromItsOriginalValues()
        {
            var table = new System.Data.DataTable();
            table.Columns.Add("IDDevice", typeof(string));
            table.Columns.Add("IDRule", typeof(string));
            System.Data.DataRow row = table.Rows.Add("cam-1", null);
            // AcceptChanges makes the added values the row's Original version. Without it, Delete
            // would remove the Added row outright and leave no version to read.
            table.AcceptChanges();
            row.Delete();

            // Reading current values of a Deleted row throws, so GetDeviceId has to fall back to
            // the Original version to return cam-1.
            Assert.Equal("cam-1", row.GetDeviceId());
            Assert.Null(row.GetIDRule(System.Data.DataRowVersion.Original));
        }

        [Theory]
        [InlineData("DEVICEPTZAUX", DeviceType.Camera)]
        [InlineData("DEVICEMICLIVEVIEW", DeviceType.Microphone)]
        [InlineData("VIEWGROUPVISIBLE", (DeviceType)(-1))]
        [InlineData("NOSUCHKEY", (DeviceType)(-1))]
        public void DevicePermissionKeysGiveTheirDeviceType(string key, DeviceType expected)
        {
            Assert.Equal(expected, new DeviceTypeLookup().QueryDeviceTypeFromSecurityAttributeValue(key));
        }

        /// <summary>
        /// Returns the preset Servers and answers GetIdFromDataCollector from Collectors by host
        /// name. Any other host fails with a TimeoutException, and each update is recorded as a
        /// server id and collector id pair.
        /// </summary>
        private sealed class FakeRegisteredServices : IDataCollectorOnRegisteredServicesDataProvider
        {
            public RegisteredServer[] Servers;
            public Dictionary<string, int> Collectors = new Dictionary<string, int>();
            public List<Tuple<Guid, int>> Updates = new List<Tuple<Guid, int>>();

            public RegisteredServer[] QueryRegisteredServersWithoutDataCollectorId() { return Servers; }

            public void UpdateDataCollectorsForRegisteredServers(Guid serverId, int dataCollectorId) { Updates.Add(Tuple.Create(serverId, dataCollectorId)); }

            public Task<int> GetIdFromDataCollector(string hostName)
            {
                return Collectors.TryGetValue(hostName, out int id) ? Task.FromResult(id) : Task.FromException<int>(new TimeoutException(hostName));
            }
        }

        private static RegisteredServer Server(Guid id, string url)
        {
            return new RegisteredServer { IDServer = id, Addresses = url == null ? null : new[] { new ServerAddress(url) } };
        }

        [Fact]
        public async Task RegisteredServicesTakeTheDataCollectorOfTheirHost()
        {
            // One server per case: a host whose collector answers 4, one that answers 0, one
            // unknown to the fake that times out, and one without addresses.
            Guid answered = Guid.NewGuid(), noId = Guid.NewGuid(), unreachable = Guid.NewGuid(), noAddress = Guid.NewGuid();
            // Collectors is keyed by host name alone, so host-a must be taken out of an address
            // that also carries a port and a path before the lookup.
            var provider = new FakeRegisteredServices
            {
                Servers = new[] { Server(answered, "http://host-a:7609/"), Server(noId, "http://host-b/"), Server(unreachable, "http://host-c/"), Server(noAddress, null) },
                Collectors = { { "host-a", 4 }, { "host-b", 0 } }
            };

            await new DataCollectorOnRegisteredServicesManager(provider).ResolveOnceAsync();

            // Only the server whose collector returned a non-zero id is updated; the zero id, the
            // failed call and the missing address leave their servers out.
            Assert.Equal(new[] { Tuple.Create(answered, 4) }, provider.Updates);
        }

        [Fact]
        public void RetentionTimeForecastFollowsTheStorageUseLine()
        {
            DateTime now = new DateTime(2026, 12, 14, 0, 0, 0, DateTimeKind.Utc);
            const long mb = 1024 * 1024;
            // 1 MiB more a day, 10 MiB used now, 30 MiB storage: full in 20 days.
            var rising = Enumerable.Range(0, 5).Select(d => new RetentionTimeHistoricalData { Time = now.AddDays(-d), Value = (10 - d) * mb }).ToArray();
            // Five daily points from four days back up to now fix the line; the nullable result is
            // compared to six decimal places.
            Assert.Equal(20, RetentionTimeRule.ForecastDaysUntilFull(rising, 30 * mb, now).Value, 6);
            // Storage of 5 MiB is already exceeded by the 10 MiB in use, so the forecast is 0, not
            // negative.
            Assert.Equal(0, RetentionTimeRule.ForecastDaysUntilFull(rising, 5 * mb, now));

            var flat = rising.Select(h => new RetentionTimeHistoricalData { Time = h.Time, Value = 10 * mb }).ToArray();
            // Flat use never fills the storage, and that is reported as
            // TimeSpan.MaxValue.TotalDays.
            Assert.Equal(TimeSpan.MaxValue.TotalDays, RetentionTimeRule.ForecastDaysUntilFull(flat, 30 * mb, now));
            // A single point cannot fix a line, so there is no forecast at all.
            Assert.Null(RetentionTimeRule.ForecastDaysUntilFull(rising.Take(1).ToArray(), 30 * mb, now));

            // With a warning bound of 14 days and a critical bound of 7, a forecast of 3 days is
            // Critical, 10 is Warning and 20 is Normal.
            Assert.Equal(CounterState.Critical, RetentionTimeRule.GetState(3, 14, 7));
            Assert.Equal(CounterState.Warning, RetentionTimeRule.GetState(10, 14, 7));
            Assert.Equal(CounterState.Normal, RetentionTimeRule.GetState(20, 14, 7));
        }

        [Fact]
        public void AConditionRefusedForItsValuesKeepsThemAll()
        {
            // Funday is no day of the week, so validation must fail on this parameter.
            var days = new RuleParameter { Name = "DayOfWeekIsOneOf", Values = new[] { "Monday", "Funday" } };
            var model = new ConditionModel { ConditionType = ConditionType.DaysOfWeek, Parameters = new Dictionary<string, RuleParameter> { { days.Name, days } } };

            Assert.NotEmpty(new ConditionModelValidator(new RuleParametersValidator(null)).Validate(null, model));

            // Refusing the parameter must not filter it, so both the valid and the invalid day
            // stay in Values.
            Assert.Equal(new[] { "Monday", "Funday" }, days.Values);
        }

        [Fact]
        public void LoggedExceptionsCarryTheirDataAndInnerExceptions()
        {
            var ex = new InvalidOperationException("outer fault", new TimeoutException("inner fault"));
            ex.Data["DeviceId"] = "cam-1";

            // With true, Data entries are written as key = value and inner exceptions are
            // followed; with false, the inner message is left out.
            string text = GeminiExceptionFormatter.FormatException(ex, true);

            Assert.Contains("InvalidOperationException: outer fault", text);
            Assert.Contains("DeviceId = cam-1", text);
            Assert.Contains("TimeoutException: inner fault", text);
            Assert.DoesNotContain("inner fault", GeminiExceptionFormatter.FormatException(ex, false));
        }
    }
}
