using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using VideoOS.Administration.Controls.Properties;
using VideoOS.Management.Common;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// Asks for the host and port of each scheme of a registered server's internal or external
    /// addresses. The schemes are those of the addresses given, else those of the server's
    /// endpoints, else http; the hosts are shown only when the addresses given are of that type.
    /// </summary>
    public class DialogInputUrl : DialogInputFields
    {
        private readonly ServerAddressType _type;
        private readonly string[] _schemes;
        private readonly TextBox[] _hosts;
        private readonly TextBox[] _ports;

        public DialogInputUrl(ServerAddress[] originalAddresses, EndpointDefinitionCollection endpointDefinitions, ServerAddressType serverAddressType, bool foundAddresses)
            : base(serverAddressType.ToString())
        {
            _type = serverAddressType;
            Uri[] urls = originalAddresses.Select(address => new Uri(address.URL)).ToArray();
            _schemes = urls.Length > 0 ? urls.Select(url => url.Scheme).ToArray()
                : endpointDefinitions != null && endpointDefinitions.Count > 0 ? endpointDefinitions.Select(endpoint => endpoint.Scheme).Distinct().ToArray()
                : new[] { Uri.UriSchemeHttp };
            _hosts = new TextBox[_schemes.Length];
            _ports = new TextBox[_schemes.Length];
            for (int i = 0; i < _schemes.Length; i++)
            {
                _hosts[i] = new TextBox { Width = 200, Text = foundAddresses && i < urls.Length ? urls[i].Host : string.Empty };
                _ports[i] = new TextBox { Width = 60, Text = (i < urls.Length ? urls[i].Port : new UriBuilder(_schemes[i], "localhost").Port).ToString(CultureInfo.InvariantCulture) };
                AddRow(_schemes[i], _hosts[i], _ports[i]);
            }
            Validation = ValidateAddresses;
        }

        /// <summary>The addresses of the schemes whose host is given.</summary>
        public ServerAddresses Addresses { get; } = new ServerAddresses();

        private bool ValidateAddresses()
        {
            Addresses.Clear();
            for (int i = 0; i < _schemes.Length; i++)
            {
                string host = _hosts[i].Text.Trim();
                if (host.Length == 0)
                    continue;
                if (Uri.CheckHostName(host) == UriHostNameType.Unknown)
                    return Warn(Forms.DialogInputUrlInvalidHostName);
                int port;
                if (!int.TryParse(_ports[i].Text, NumberStyles.None, CultureInfo.InvariantCulture, out port) || port < 1 || port > 65535)
                    return Warn(Forms.DialogInputUrlInvalidPort);
                Addresses.Add(new ServerAddress(_schemes[i], host, port, _type));
            }
            return Addresses.Count > 0 || Warn(Forms.DialogInputUrlEmptyHostName);
        }
    }
}
