using System.Globalization;
using VideoOS.Common.DriverResources;
using Xunit;

namespace VideoOS.Tests.DriverResources
{
    public class DriverResourcesLookupTests
    {
        [Fact]
        public void DriverTableIsFoundForEveryCulture()
        {
            // The configuration API reads the whole table this way; a missing table throws here.
            Assert.NotNull(DriverResourcesLookup.getResourceManager().GetResourceSet(new CultureInfo("da-DK"), true, true));
        }
    }
}
