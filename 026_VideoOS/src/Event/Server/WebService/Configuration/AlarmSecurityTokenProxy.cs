/*
 * Exposes alarm-security token queries as a single-instance WCF service and forwards each call
 * unchanged to a remote service client. The client is built once in the constructor, and both
 * query methods share it.
 */
using System;
using System.ServiceModel;
using VideoOS.Event.Server.WebService.AlarmSecurity.Client;
using VideoOS.EventServer.Alarms.Security.SoapApi;
using VideoOS.Management.Common;
using IAlarmSecurityToken = VideoOS.EventServer.Alarms.Security.SoapApi.IAlarmSecurityToken;

namespace VideoOS.Event.Server.WebService.Configuration
{
    /// <summary>
    /// With one instance and Multiple concurrency, concurrent requests all go through the same
    /// _alarmSecurityClient at once.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    internal class AlarmSecurityTokenProxy : AlarmSecurityBase, IAlarmSecurityToken
    {
        private readonly AlarmSecurityTokenClient _alarmSecurityClient;
        
        public AlarmSecurityTokenProxy(Uri alarmUri)
        {
            const string serviceUri = "Central/AlarmSecurityServiceToken";

            Uri targetEndpoint = new Uri(alarmUri, serviceUri);

            // An https scheme switches the binding to transport security; any other scheme keeps
            // the plain binding.
            BasicHttpBinding basicHttpBinding = BindingFactory.CreateBasicHttpBindingToken(targetEndpoint.Scheme == Uri.UriSchemeHttps);
            _alarmSecurityClient = new AlarmSecurityTokenClient(basicHttpBinding, new EndpointAddress(targetEndpoint));
        }

        public Identity[] GetUsersPermittedByObject(string token, string objectId)
        {
            return _alarmSecurityClient.GetUsersPermittedByObject(token, objectId);
        }

        public Identity[] GetAllUsers(string token)
        {
            return _alarmSecurityClient.GetAllUsers(token);
        }
    }
}
