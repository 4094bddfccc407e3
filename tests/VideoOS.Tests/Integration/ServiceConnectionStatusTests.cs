/*
 * Drives ServiceConnectionStatus with sequences of confirmed calls, errors and timeout checks,
 * recording the events it raises. Online is raised only when the status changes from offline. An
 * error or an expired timeout takes the service offline. Authentication, endpoint and certificate
 * failures each raise CommunicationBroken with their own reason.
 */
using System;
using System.Collections.Generic;
using VideoOS.Common.Integration;
using Xunit;

namespace VideoOS.Tests.Integration
{
    public class ServiceConnectionStatusTests
    {
        /// <summary>
        /// A minimal connection provider; each test fixes its IsOnline value at construction.
        /// </summary>
        private sealed class Provider : IServerConnectionProvider
        {
            public bool IsOnline { get; set; }
        }

        [Fact]
        public void ConfirmedCallsBringTheServiceOnlineOnceAndErrorsOrTimeoutsTakeItOffline()
        {
            var serviceId = Guid.NewGuid();
            var status = new ServiceConnectionStatus(serviceId, TimeSpan.FromHours(1), new Provider { IsOnline = false });
            var seen = new List<string>();
            status.ServiceOnline += (s, e) => seen.Add("online " + (e.ServiceId == serviceId));
            status.ServiceOffline += (s, e) => seen.Add("offline " + (e.ServiceId == serviceId));

            // Trace: an error while already offline raises nothing. The first confirmation raises
            // online, the second raises nothing, and CheckTimeout within the hour raises nothing.
            // The error raises offline, the next confirmation raises online again, and after a
            // zero timeout and a 5 ms wait CheckTimeout raises offline.
            status.CommunicationError();
            status.CommunicationConfirmed();
            status.CommunicationConfirmed();
            status.CheckTimeout();
            status.CommunicationError();
            status.CommunicationConfirmed();
            status.Timeout = TimeSpan.Zero;
            System.Threading.Thread.Sleep(5);
            status.CheckTimeout();

            Assert.Equal(new[] { "online True", "offline True", "online True", "offline True" }, seen);
        }

        [Fact]
        public void AuthenticationEndpointAndCertificateFailuresBreakTheCommunication()
        {
            var status = new ServiceConnectionStatus(Guid.NewGuid(), TimeSpan.FromHours(1), new Provider { IsOnline = true });
            var reasons = new List<ServerCommunicationBrokenReason>();
            status.CommunicationBroken += (s, e) => reasons.Add(e.Reason);
            // Any online event would add -1 to the reason list and break the expected string, so
            // this also proves that the confirmation raised no online event here.
            status.ServiceOnline += (s, e) => reasons.Add((ServerCommunicationBrokenReason)(-1));

            status.CommunicationConfirmed();
            status.AuthenticationError();
            status.EndpointNotFound();
            status.InvalidCertificate();

            Assert.Equal("ServiceAuthentication,EndpointNotFound,InvalidCertificate", string.Join(",", reasons));
        }
    }
}
