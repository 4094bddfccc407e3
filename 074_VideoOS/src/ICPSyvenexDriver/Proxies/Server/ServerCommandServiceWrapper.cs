using System;
using System.ComponentModel;
using System.Net;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace VideoOS.ICPSyvenexDriver.Proxies.Server
{
    /// <summary>
    /// Client of the remote system's server command service (ServerCommandService.asmx, namespace
    /// http://videoos.net/2/MeltaLioCSServerCommand), as far as the driver calls it.
    /// </summary>
    [WebServiceBinding(Name = "ServerCommandServiceSoap", Namespace = Ns)]
    [DesignerCategory("code")]
    public class ServerCommandService : SoapHttpClientProtocol
    {
        private const string Ns = "http://videoos.net/2/MeltaLioCSServerCommand";

        [SoapDocumentMethod(Ns + "/Login", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public LoginInfo Login(Guid instanceId, string currentToken)
        {
            return (LoginInfo)Invoke("Login", new object[] { instanceId, currentToken })[0];
        }

        [SoapDocumentMethod(Ns + "/Logout", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public void Logout(Guid instanceId, string currentToken)
        {
            Invoke("Logout", new object[] { instanceId, currentToken });
        }

        [SoapDocumentMethod(Ns + "/GetPresets", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public PresetInfo[] GetPresets(string token, Guid deviceId)
        {
            return (PresetInfo[])Invoke("GetPresets", new object[] { token, deviceId })[0];
        }
    }

    /// <summary>
    /// The server command service as the driver uses it: log on (or refresh a token), log off and
    /// read a camera's presets. A log on or off that does not reach the service answers null or does
    /// nothing, so that the driver retries on its token timer.
    /// </summary>
    internal class ServerCommandServiceWrapper : IDisposable
    {
        private const string Path = "ServerCommandService/servercommandservice.asmx";

        /// <summary>One instance id for the driver's process, under which its tokens are issued.</summary>
        private static readonly Guid InstanceId = Guid.NewGuid();

        private readonly ServerCommandService _service;

        public ServerCommandServiceWrapper(Uri uri, ICredentials credentials)
        {
            _service = new ServerCommandService { Url = new Uri(uri, Path).AbsoluteUri, Credentials = credentials, PreAuthenticate = true };
        }

        /// <summary>Logs on for a new token.</summary>
        public LoginInfo Login()
        {
            return Login(string.Empty);
        }

        /// <summary>Logs on again with the current token, which refreshes it.</summary>
        public LoginInfo Login(string currentToken)
        {
            try
            {
                return _service.Login(InstanceId, currentToken ?? string.Empty);
            }
            catch (WebException)
            {
                return null;
            }
            catch (SoapException)
            {
                return null;
            }
        }

        public void Logout(string token)
        {
            try
            {
                _service.Logout(InstanceId, token ?? string.Empty);
            }
            catch (WebException)
            {
            }
            catch (SoapException)
            {
            }
        }

        /// <summary>The PTZ presets of a device of the remote system.</summary>
        public PresetInfo[] GetPresets(string token, Guid deviceId)
        {
            return _service.GetPresets(token, deviceId);
        }

        public void Dispose()
        {
            _service.Dispose();
        }
    }
}
