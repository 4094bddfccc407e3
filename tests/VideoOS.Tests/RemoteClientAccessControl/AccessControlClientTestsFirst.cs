using System.Collections.Generic;
using System.Linq;
using Xunit;
using Xunit.Abstractions;

[assembly: TestCollectionOrderer("VideoOS.Tests.RemoteClientAccessControl.AccessControlClientTestsFirst", "VideoOS.Tests")]

namespace VideoOS.Tests.RemoteClientAccessControl
{
    /// <summary>
    /// Runs the access-control client's tests before the others. Under Mono, once a test has listed
    /// every type of the loaded assemblies (030's plug-in search does), the WPF views of 266, whose
    /// field types Mono lacks, stay marked as unloadable, and the module that registers them no longer
    /// compiles. The collections run one after the other (xunit.runner.json), in this order, so
    /// these tests keep a collection of their own.
    /// </summary>
    public class AccessControlClientTestsFirst : ITestCollectionOrderer
    {
        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections)
        {
            return testCollections.OrderBy(collection => collection.DisplayName.Contains(nameof(AccessControlClientTests)) ? 0 : 1);
        }
    }
}
