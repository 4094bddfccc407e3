/*
 * Tests how the client-side RetrievalTask reads a server task: its state, the user and creation
 * time parsed from its metadata, and equality. ServerTask is a settable IRemoteRetrievalTask whose
 * methods do nothing. Each test builds one with only the properties it needs and wraps it.
 */
using System;
using VideoOS.Management.VmoClient;
using VideoOS.Platform;
using VideoOS.Platform.SDK.RemoteRetrievalTasks;
using VideoOS.Tests.Platform;
using Xunit;

namespace VideoOS.Tests.RemoteRetrievalTasks
{
    /// <summary>
    /// Every test class in this xUnit collection runs one after another, because these tests
    /// replace the static EnvironmentManager.Instance.
    /// </summary>
    [Collection("EnvironmentManager.Instance")]
    public class RetrievalTaskTests
    {
        /// <summary>
        /// Plain settable properties, so each test fixes exactly the status, id, device or metadata
        /// it checks.
        /// </summary>
        private class ServerTask : IRemoteRetrievalTask
        {
            public Guid DeviceId { get; set; }
            public string DeviceName { get; set; }
            public DateTime EdgeStartTime { get; set; }
            public DateTime EdgeEndTime { get; set; }
            public string Metadata { get; set; }
            public long Id { get; set; }
            public AsyncTaskStatus Status { get; set; }
            public int PercentCompleted { get; set; }
            public void Stop() { }
            public void Refresh() { }
            public void Cleanup() { }
        }

        [Fact]
        public void StateFollowsTheServerTasksStatusAndAnUnmappedStatusIsLoggedAsFailed()
        {
            // A known status maps directly, and this check needs no environment.
            Assert.Equal(TaskState.InProgress, new RetrievalTask(new ServerTask { Status = AsyncTaskStatus.InProgress }).State);

            var host = new TestHostEnvironment();
            // The host is installed first so that the message about the unknown status lands in
            // its log lines.
            EnvironmentManager.Instance = host;
            // A status that is no member of the enum gives Failed and logs one line with the raw
            // number.
            Assert.Equal(TaskState.Failed, new RetrievalTask(new ServerTask { Status = (AsyncTaskStatus)99 }).State);
            Assert.Equal("RetrievalTask: Unknown Exception Status:99", Assert.Single(host.LogLines));
        }

        [Fact]
        public void UserAndCreationTimeComeFromTheMetadataThatTheManagerWrites()
        {
            var created = new DateTime(2026, 1, 2, 3, 4, 5, DateTimeKind.Utc);
            // The metadata is written by the same helper the manager uses, so this test checks
            // that writing and reading round-trip.
            var task = new RetrievalTask(new ServerTask { Metadata = Metadata.CreateMetadata(@"[BASIC]\alice", created) });

            // The user name is read back without the part up to and including the backslash.
            Assert.Equal("alice", task.User);
            Assert.Equal(created, task.CreationTime);
        }

        [Fact]
        public void MetadataThatIsNoRetrievalMetadataGivesNoUserAndNoCreationTime()
        {
            // An element of a different name is not read, even though it has UserName and Created
            // attributes.
            var task = new RetrievalTask(new ServerTask { Metadata = "<Other UserName=\"bob\" Created=\"not a time\" />" });

            // User falls back to an empty string and CreationTime to DateTime.MinValue; metadata
            // that is not XML gives the same MinValue.
            Assert.Equal(string.Empty, task.User);
            Assert.Equal(DateTime.MinValue, task.CreationTime);
            Assert.Equal(DateTime.MinValue, new RetrievalTask(new ServerTask { Metadata = "not xml" }).CreationTime);
        }

        // The manager finds the server's copy of a task it requested by this equality.
        [Fact]
        public void TasksAreEqualByIdAndDeviceWhateverTheirProgress()
        {
            var device = Guid.NewGuid();
            // Equality compares only Id and DeviceId, so status and percent done do not affect it.
            var requested = new RetrievalTask(new ServerTask { Id = 7, DeviceId = device, Status = AsyncTaskStatus.Inactive });

            Assert.True(requested.Equals(new RetrievalTask(new ServerTask { Id = 7, DeviceId = device, Status = AsyncTaskStatus.InProgress, PercentCompleted = 40 })));
            // A matching id on a different device is a different task, and so is a different id on
            // the same device.
            Assert.False(requested.Equals(new RetrievalTask(new ServerTask { Id = 7, DeviceId = Guid.NewGuid() })));
            Assert.False(requested.Equals(new RetrievalTask(new ServerTask { Id = 8, DeviceId = device })));
        }
    }
}
