/*
 * Connection settings: user credentials, the registration and service channel base URLs, a
 * registration on/off flag, a timeout in seconds and a maximum clock skew in minutes.
 */
using System.Security;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace VideoOS.RemoteClient.ServiceChannel
{
    public interface ICommunicationSettings
    {
        string ConnectAsUserName { get; set; }
        SecureString ConnectAsPassword { get; set; }
        string ServiceRegistrationBaseUrl { get; set; }
        bool ServiceRegistrationEnabled { get; set; }
        string ServiceChannelBaseUrl { get; set; }
        int TimeoutInSeconds { get; set; }
        int MaxClockSkewInMinutes { get; set; }
    }
}
