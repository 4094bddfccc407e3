/*
 * Checks that CreateHttpUri puts an IPv6 host in brackets when it adds the port.
 */
using VideoOS.Common.Integration.Communication;
using Xunit;

namespace VideoOS.Tests.Integration
{
    public class UriHandlerTests
    {
        [Fact]
        public void AnIPv6HostWithAPortIsBracketed()
        {
            Assert.Equal("http://[fe80::1]:8080/", UriHandler.CreateHttpUri("fe80::1", 8080).AbsoluteUri);
        }
    }
}
