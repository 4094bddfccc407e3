// VideoOS.Diagnostics.Tools.Core stands in no part of the tree: what the diagnostics tool calls of
// it is written here, in its namespaces, from the tool's callers.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using VideoOS.Diagnostics.Tools.Core.SystemData;

namespace VideoOS.Diagnostics.Tools.Core.Tests
{
    public enum TestResult
    {
        Passed,
        Warning,
        Failed
    }

    /// <summary>A diagnostic test of a site's gathered information and what it found.</summary>
    [DataContract]
    [KnownType(typeof(FreeDiskSpaceTest))]
    public abstract class TestBase
    {
        [DataMember] public string Name { get; set; }
        [DataMember] public string Description { get; set; }
        [DataMember] public TestResult Result { get; set; }
        [DataMember] public string Details { get; set; }

        public abstract void Run(SystemConfiguration configuration);
    }

    /// <summary>Fails a site with a fixed disk that has less free space than the minimum.</summary>
    [DataContract]
    public class FreeDiskSpaceTest : TestBase
    {
        public const long MinimumFreeBytes = 1L << 30;

        public FreeDiskSpaceTest()
        {
            Name = "Free disk space";
            Description = "Each fixed disk has at least 1 GB free.";
        }

        public override void Run(SystemConfiguration configuration)
        {
            var low = configuration.HardwareInformation.Disks.Where(d => d.FreeSpace < MinimumFreeBytes).ToList();
            Result = low.Count == 0 ? TestResult.Passed : TestResult.Failed;
            Details = low.Count == 0
                ? string.Format("{0} disk(s) checked.", configuration.HardwareInformation.Disks.Count)
                : "Low on space: " + string.Join(", ", low.Select(d => string.Format("{0} ({1})", d.Name, d.FreeSpaceText)));
        }
    }

}

namespace VideoOS.Diagnostics.Tools.Core.Managers
{
    using VideoOS.Diagnostics.Tools.Core.Tests;

    /// <summary>The diagnostic tests and the results shown on the result page.</summary>
    public class TestManager
    {
        public static TestManager Instance { get; } = new TestManager();

        public ObservableCollection<TestBase> Tests { get; } = new ObservableCollection<TestBase>();

        public List<TestBase> RunTests(SystemConfiguration configuration)
        {
            var tests = new List<TestBase> { new FreeDiskSpaceTest() };
            foreach (var test in tests)
                test.Run(configuration);
            return tests;
        }

        public void PopulateTestsSave(IEnumerable<TestBase> tests)
        {
            Tests.Clear();
            foreach (var test in tests)
                Tests.Add(test);
        }

        public void Reset()
        {
            Tests.Clear();
        }
    }
}
