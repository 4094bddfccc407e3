/*
 * Declares an enum of four counter identifiers with default values zero to three; the file holds
 * no other logic.
 */
using VideoOS.Management.Common;
using VideoOS.Management.Server.GetConfiguration;
using VideoOS.Management.Server.Properties;
using VideoOS.Security;
using System.Security.Principal;
using System.Data.SqlClient;
using System.ServiceModel.Channels;

namespace VideoOS.Management.Server
{
    public enum Counter
    {
        RequestsPerSecond,
        EventsInProcess,
        EventsPerSecond,
        NotificationsQueued
    }
}
