/*
 * Checks two platform behaviours. First, a registered service endpoint whose full URI is given
 * comes back from ServiceInfo as its path alone. Second, an item request queue completes a request
 * as canceled when its token is canceled while the request is still waiting behind another one.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Util;
using Xunit;

namespace VideoOS.Tests.Platform
{
    public class ServiceRegistrationTests
    {
        [Fact]
        public void ARegisteredEndpointWithoutAnAddressGivesItsServicePath()
        {
            var registered = new List<global::VideoOS.Platform.Configuration.RegistrationServiceEndpoint>
            {
                new global::VideoOS.Platform.Configuration.RegistrationServiceEndpoint { Uri = "http://ms:80/ManagementServer/ServerCommandService.svc", Authentication = "Windows" }
            };
            // ServiceInfo is built only from the registered endpoint list, with no address set.
            var info = new ServiceInfo { endpoints = new ArrayOfEndpointDefinition(registered) };

            Assert.Equal("ManagementServer/ServerCommandService.svc", Assert.Single(info.ServiceEndpoints).Uri);
        }

        [Fact]
        public void ARequestCanceledWhileItWaitsCompletesAsCanceled()
        {
            var camera = new Item(new FQID(new ServerId("BLK", "localhost", 80, Guid.NewGuid()), Guid.Empty, Guid.NewGuid(), FolderType.No, Kind.Camera), "camera");
            using (var queue = new ItemRequestQueue(1, 1, 1, 1))
            using (var release = new ManualResetEventSlim())
            using (var cancel = new CancellationTokenSource())
            {
                // The first request blocks inside its action until release is set, so it holds the
                // queue.
                Task first = queue.Enqueue(camera, () => release.Wait(), CancellationToken.None);
                // The second request, for the same camera, must wait behind the first.
                Task second = queue.Enqueue(camera, () => { }, cancel.Token);
                // The token is canceled before release is set, so the second request is canceled
                // while it still waits.
                cancel.Cancel();
                release.Set();

                Assert.True(first.Wait(5000));
                // The five-second delay bounds the wait, so a request that never completes fails
                // the test instead of hanging it.
                Assert.Same(second, Task.WhenAny(second, Task.Delay(5000)).Result);
                Assert.True(second.IsCanceled);
            }
        }
    }
}
