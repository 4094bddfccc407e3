/*
 * Holds the internet access settings: address, port, HTTP and HTTPS flags, enabled, dynamic IP and
 * disable-default-address. It moves them to and from a property dictionary under the Definitions
 * key names, with no index. InitFromConfig loads each field through
 * DictionaryHelper.InitFromSettings, so a field whose key is missing or does not parse keeps its
 * current value. SaveToItem writes the fields back with SetProperty. Booleans come out as "True"
 * or "False", which bool.Parse accepts.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Platform;

namespace VideoOS.Mobile.Management
{
    /// <summary>
    /// Configuration of the Internet Access behavior.
    /// </summary>
    public class InternetAccessConfig
    {
        /// <summary>
        /// SaveToItem skips a null address, so an address already stored under that key stays in
        /// the dictionary.
        /// </summary>
        private string _address;
        private bool _isHttpPort;
        private bool _isHttpsPort;
        /// <summary>
        /// ushort.Parse rejects values above 65535; "70000", for example, is logged and the port is
        /// kept.
        /// </summary>
        private ushort _port;
        private bool _enabled;
        private bool _isDynamicIp;
        private bool _disableDefaultAddress;

        public string Address
        {
            get
            {
                return _address;
            }

            set
            {
                _address = value;
            }
        }

        public bool IsHttpPort
        {
            get
            {
                return _isHttpPort;
            }

            set
            {
                _isHttpPort = value;
            }
        }

        public bool IsHttpsPort
        {
            get
            {
                return _isHttpsPort;
            }

            set
            {
                _isHttpsPort = value;
            }
        }

        public ushort Port
        {
            get
            {
                return _port;
            }

            set
            {
                _port = value;
            }
        }

        public bool Enabled
        {
            get
            {
                return _enabled;
            }

            set
            {
                _enabled = value;
            }
        }

        public bool DynamicIp
        {
            get
            {
                return _isDynamicIp;
            }

            set
            {
                _isDynamicIp = value;
            }
        }

        public bool DisableDefaultAddress
        {
            get
            {
                return _disableDefaultAddress;
            }

            set
            {
                _disableDefaultAddress = value;
            }
        }

        public void InitFromConfig(Dictionary<string, string> item)
        {
            DictionaryHelper.InitFromSettings(ref _address, item, null, Definitions.AccessServerIpName, new DictionaryHelper.Convertion<string>(input => input));
            // The text must be a plain non-negative integer such as "8081". Anything else is
            // logged and leaves _port unchanged.
            DictionaryHelper.InitFromSettings(ref _port, item, null, Definitions.AccessServerPortName, new DictionaryHelper.Convertion<ushort>(ushort.Parse));
            DictionaryHelper.InitFromSettings(ref _isHttpPort, item, null, Definitions.AccessServerHttp, new DictionaryHelper.Convertion<bool>(bool.Parse));
            DictionaryHelper.InitFromSettings(ref _isHttpsPort, item, null, Definitions.AccessServerHttps, new DictionaryHelper.Convertion<bool>(bool.Parse));
            DictionaryHelper.InitFromSettings(ref _enabled, item, null, Definitions.AccessCustomConfigEnabled, new DictionaryHelper.Convertion<bool>(bool.Parse));
            DictionaryHelper.InitFromSettings(ref _isDynamicIp, item, null, Definitions.AccessDynamicIpEnabledName, new DictionaryHelper.Convertion<bool>(bool.Parse));
            DictionaryHelper.InitFromSettings(ref _disableDefaultAddress, item, null, Definitions.AccessDisableDefaultAddressName, new DictionaryHelper.Convertion<bool>(bool.Parse));
        }

        /// <summary>
        /// A null dictionary writes nothing, because this SetProperty overload checks for it.
        /// </summary>
        public void SaveToItem(Dictionary<string, string> properties)
        {
            properties.SetProperty(Definitions.AccessServerIpName, _address);
            properties.SetProperty(Definitions.AccessServerHttp, _isHttpPort);
            properties.SetProperty(Definitions.AccessServerHttps, _isHttpsPort);
            // The port is written as decimal text, so 8081 becomes "8081" and reads back through
            // ushort.Parse.
            properties.SetProperty(Definitions.AccessServerPortName, _port);
            properties.SetProperty(Definitions.AccessCustomConfigEnabled, _enabled);
            properties.SetProperty(Definitions.AccessDynamicIpEnabledName, _isDynamicIp);
            properties.SetProperty(Definitions.AccessDisableDefaultAddressName, _disableDefaultAddress);
        }
    }
}
