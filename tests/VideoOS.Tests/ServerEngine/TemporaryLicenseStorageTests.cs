/*
 * Checks how temporary licence storage sorts stored hardware by the token each licence carries,
 * measured from an activation date two years back.
 */
using System;
using VideoOS.Server.Licensing;
using Xunit;

namespace VideoOS.Tests.ServerEngine
{
    public class TemporaryLicenseStorageTests
    {
        [Fact]
        public void HardwareChangedInAnEarlierLicenceYearIsFoundAndTheCurrentYearsIsKept()
        {
            DateTime activated = DateTime.UtcNow.AddYears(-2);
            var storage = new TemporaryLicenseStorage();
            // The three licences differ only in their token: one beginning 0_, one beginning 2_,
            // and one with none.
            storage.AddLicense(new TemporaryLicense("aa:bb:cc:00:00:01", DateTime.MaxValue.ToUniversalTime(), "0_earlier"));
            storage.AddLicense(new TemporaryLicense("aa:bb:cc:00:00:02", DateTime.MaxValue.ToUniversalTime(), "2_current"));
            storage.AddLicense(new TemporaryLicense("aa:bb:cc:00:00:03", DateTime.MaxValue.ToUniversalTime(), null));

            // Hardware addresses go in lower case and come back upper case, so the storage
            // normalises them. The 0_ entry is reported as an earlier year's and the 2_ entry as
            // the current year's, and neither list includes the other.
            Assert.Equal(new[] { "AA:BB:CC:00:00:01" }, storage.FindHardwareWithPreviousYearTokens(activated));
            Assert.Equal(new[] { "AA:BB:CC:00:00:02" }, storage.LoadTemporaryHardwareChangesWithoutActivationIdentifiers(activated));
            // The licence without a token is in neither list but can still be found.
            Assert.NotNull(storage.FindLicense("aa:bb:cc:00:00:03"));
        }
    }
}
