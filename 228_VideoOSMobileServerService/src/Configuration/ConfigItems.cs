using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using VideoOS.Mobile.Encryption;
using VideoOS.Mobile.Log;
using VideoOS.Mobile.Utilities;

namespace VideoOS.Mobile.Server.Service.Configuration
{
    public class Common
    {
        /// <summary>
        /// On failure bResult is set to false and szValue keeps its previous value; it is never set
        /// back to true here.
        /// </summary>
        public static void ReadStringValue(ref string szValue, NameValueCollection serverSection, string szKey,
                ref bool bResult, object Owner)
        {
            try
            {
                // A missing key gives null rather than an exception with NameValueCollection.
                szValue = serverSection[szKey];
            }
            catch (Exception exception)
            {
                Log.Error(Owner.ToString() + " ReadStringValue", exception.Message);
                // config not found, leave default
                bResult = false;
            }
        }

        /// <summary>
        /// Returns false when the name is missing from the dictionary; value is then unchanged.
        /// </summary>
        public static bool ReadBool(Dictionary<string, string> settings, string name, ref bool value)
        {
            bool result = true;
            try
            {
                // Only the exact, case-sensitive text "True" gives true.
                value = settings[name] == "True";
            }
            catch (Exception error)
            {
                Log.Error("Common.ReadBool", error.Message);
                result = false;
            }
            return result;
        }
    }

    /// <summary>
    /// Server binding configuration item.
    /// </summary>
    [DataContract]
    public class AddressConfig : IConfigSection
    {
        public const string NameIp = "Ip";
        public const string NamePort = "Port";
        public const string NameType = "Type";
        public const string NameEnabled = "Enabled";
        public const string NameTrue = "True";

        public AddressConfig()
        {
            IP = "";
            Port = 0;
        }
        
        [DataMember]
        public string IP { get; set; }

        [DataMember]
        public int Port { get; set; }

        [DataMember]
        public bool Enabled { get; private set; }

        public string SectionName
        {
            get { return "Address"; }
        }

        /// <summary>
        /// Each key is read on its own so one bad value does not stop the others; the result is
        /// false if any failed.
        /// </summary>
        public bool InitFromCollection(NameValueCollection serverSection)
        {
            var result = true;
            try
            {
                IP = serverSection[NameIp];
            }
            catch
            {
                result = false;
            }
            try
            {
                // Convert.ToInt32 turns a missing (null) value into 0 instead of failing.
                Port = Convert.ToInt32(serverSection[NamePort]);
            }
            catch
            {
                result = false;
            }
            try
            {
                // Enabled is true only for "True" in any letter case; a missing value gives false.
                Enabled = String.Compare(serverSection[NameEnabled], NameTrue, StringComparison.OrdinalIgnoreCase) == 0;
            }
            catch
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Port and Enabled are written with the invariant culture so they read back the same on
        /// any machine.
        /// </summary>
        public bool ConvToCollection(NameValueCollection serverSection)
        {
            var result = true;
            try
            {
                serverSection[NameIp] = IP;
            }
            catch
            {
                result = false;
            }
            try
            {
                serverSection[NamePort] = Port.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            catch
            {
                result = false;
            }
            try
            {
                serverSection[NameEnabled] = Enabled.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            catch
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Always uses the http scheme, whatever the configured type is.
        /// </summary>
        public Uri Uri
        {
            get
            {
                return new Uri("http://" + IP + ":" + Port);
            }
        }
    }

    /// <summary>
    /// Credentials configuration item (to login to DRARIVEL system).
    /// </summary>
    [DataContract]
    public class CredentialsConfig : IConfigSection
    {
        public const string NameEncrypted = "Encrypted";
        public const string NameUserName = "Username";
        public const string NamePassWord = "Password";
        public const string NameDomain = "Domain";
        public const string NameAuthType = "Authtype";

        /// <summary>
        /// UserName/Password is encrypted?
        /// </summary>
        [DataMember]
        public bool Encrypted { get; set; }

        /// <summary>
        /// The user name to use when service connect to DRARIVEL system, like <code>mobileserver</code>.
        /// </summary>
        [DataMember]
        public String UserName { get; set; }

        /// <summary>
        /// The password to use when service connect to DRARIVEL system, like <code>mobileserver</code>.
        /// </summary>
        [DataMember]
        public String Password { get; set; }

        /// <summary>
        /// AD domain to use when service connect to the DRARIVEL system.
        /// </summary>
        [DataMember]
        public string Domain { get; private set; }

        /// <summary>
        /// Authentication type when service connects to the DRARIVEL system.
        /// Valid type can be "basic" or "windows".
        /// </summary>
        [DataMember]
        public string AuthType { get; private set; }

        /// <summary>
        /// Get the name of the configuration section.
        /// </summary>
        public string SectionName
        {
            get { return "Credentials"; }
        }

        /// <summary>
        /// Initialize the credentials configuration item with values from configuration section.
        /// </summary>
        /// <param name="serverSection">The name/value collection of the configuration section.</param>
        /// <returns>true if a successful initialization; false otherwise.</returns>
        public bool InitFromCollection(NameValueCollection serverSection)
        {
            bool result = true;

            try
            {
                // Case-sensitive, unlike AddressConfig.Enabled.
                Encrypted = serverSection[NameEncrypted] == "True";
            }
            catch
            {
                result = false;
            }

            try
            {
                UserName = serverSection[NameUserName];
            }
            catch
            {
                result = false;
            }

            try
            {
                Password = serverSection[NamePassWord];
            }
            catch
            {
                result = false;
            }

            try
            {
                Domain = serverSection[NameDomain];
            }
            catch
            {
                result = false;
            }

            try
            {
                AuthType = serverSection[NameAuthType];
            }
            catch
            {
                result = false;
            }

            // Decryption runs after all values are read, so UserName and Password hold plain text
            // afterwards.
            if (Encrypted)
            {
                var encoding = new UTF8Encoding();
                PBE pbe = new PBE(encoding.GetBytes(InternalConfig.CredentialsEncryptionKey));
                UserName = pbe.GetDecryptedValue(UserName);
                Password = pbe.GetDecryptedValue(Password);
            }

            return result;
        }

        /// <summary>
        /// Convert the credentials configuration item into a name/value collection for storage.
        /// </summary>
        /// <param name="serverSection">Empty name/value collection</param>
        /// <returns>true if a successful conversion; false otherwise.</returns>
        public bool ConvToCollection(NameValueCollection serverSection)
        {
            // Values held in memory are plain text; encrypted ones are encrypted again for storage.
            var result = true;
            string userName = UserName;
            string password = Password;

            try
            {
                if (Encrypted)
                {
                    PBE pbe = new PBE(new UTF8Encoding().GetBytes(InternalConfig.CredentialsEncryptionKey));
                    userName = pbe.GetEncryptedValue(UserName);
                    password = pbe.GetEncryptedValue(Password);
                }
                serverSection[NameEncrypted] = Encrypted ? "True" : "False";
            }
            catch
            {
                result = false;
            }

            try
            {
                serverSection[NameUserName] = userName;
            }
            catch
            {
                result = false;
            }
            try
            {
                serverSection[NamePassWord] = password;
            }
            catch
            {
                result = false;
            }
            try
            {
                serverSection[NameDomain] = Domain;
            }
            catch
            {
                result = false;
            }
            try
            {
                serverSection[NameAuthType] = AuthType;
            }
            catch
            {
                result = false;
            }
            return result;
        }
    }

    /// <summary>
    /// Timeout value configuration item.
    /// </summary>
    public class TimeoutConfig : IConfigSection
    {
        public const string NameDays = "Days";
        public const string NameHours = "Hours";
        public const string NameMinutes = "Minutes";
        public const string NameSeconds = "Seconds";

        /// <summary>
        /// Add a timeout config item with a specified value.
        /// </summary>
        /// <param name="value">Timeout value</param>
        /// <param name="sectionName">The name of the configuration section</param>
        public TimeoutConfig(TimeSpan value, string sectionName = "Timeout")
        {
            Value = value;
            _sectionName = sectionName;
        }

        private readonly string _sectionName;

        /// <summary>
        /// The timeout value.
        /// </summary>
        public TimeSpan Value { get; private set; }

        /// <summary>
        /// Get the name of the configuration section.
        /// </summary>
        public string SectionName
        {
            get { return _sectionName; }
        }

        /// <summary>
        /// Initialize the timeout configuration item with values from configuration section.
        /// </summary>
        /// <param name="serverSection">The name/value collection of the configuration section.</param>
        /// <returns>true if a successful initialization; false otherwise.</returns>
        public bool InitFromCollection(NameValueCollection serverSection)
        {
            bool result = true;

            // All four parts must parse or Value is left as before; missing parts count as 0.
            try
            {
                // E.g. Days 1, Hours 2, Minutes 30, Seconds 0 gives 1.02:30:00.
                TimeSpan time = new TimeSpan(Convert.ToInt32(serverSection[NameDays]),
                                             Convert.ToInt32(serverSection[NameHours]),
                                             Convert.ToInt32(serverSection[NameMinutes]),
                                             Convert.ToInt32(serverSection[NameSeconds]), 0);
                Value = time;
            }
            catch
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Convert the timeout configuration item into a name/value collection for storage.
        /// </summary>
        /// <param name="serverSection">Empty name/value collection</param>
        /// <returns>true if a successful conversion; false otherwise.</returns>
        public bool ConvToCollection(NameValueCollection serverSection)
        {
            bool result = true;

            // Only whole seconds are stored; milliseconds are lost on the round trip.
            try
            {
                serverSection[NameDays] = Value.Days.ToString();
                serverSection[NameHours] = Value.Hours.ToString();
                serverSection[NameMinutes] = Value.Minutes.ToString();
                serverSection[NameSeconds] = Value.Seconds.ToString();
            }
            catch
            {
                result = false;
            }

            return result;
        }
    }

    /// <summary>
    /// Identification value configuration item.
    /// </summary>
    public class IdentificationConfig : IConfigSection
    {
        public const string NameServiceId = "ServiceId";
        public const string NameServiceIdS = "ServiceIdS";
        public const string NameServiceIdT = "ServiceIdT";

        /// <summary>
        /// Add a id config item with a specified value.
        /// </summary>
        /// <param name="value">Service id</param>
        public IdentificationConfig(Guid value)
        {
            ServiceId = value;
        }

        /// <summary>
        /// The service id value.
        /// </summary>
        public Guid ServiceId { get; private set; }
        public Guid ServiceIdS { get; private set; }
        public Guid ServiceIdT { get; private set; }

        /// <summary>
        /// Get the name of the configuration section.
        /// </summary>
        public string SectionName
        {
            get { return "Identification"; }
        }

        /// <summary>
        /// Initialize the identification configuration item with values from configuration section.
        /// </summary>
        /// <param name="serverSection">The name/value collection of the configuration section.</param>
        /// <returns>true if a successful initialization; false otherwise.</returns>
        public bool InitFromCollection(NameValueCollection serverSection)
        {
            bool result = true;

            // An absent or malformed id sets the result to false and leaves that id unchanged;
            // each id is read separately.
            try
            {
                ServiceId = new Guid(serverSection[NameServiceId]);
            }
            catch
            {
                result = false;
            }
            try
            {
                ServiceIdS = new Guid(serverSection[NameServiceIdS]);
            }
            catch
            {
                result = false;
            }
            try
            {
                ServiceIdT = new Guid(serverSection[NameServiceIdT]);
            }
            catch
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Convert the identifiation configuration item into a name/value collection for storage.
        /// </summary>
        /// <param name="serverSection">Empty name/value collection</param>
        /// <returns>true if a successful conversion; false otherwise.</returns>
        public bool ConvToCollection(NameValueCollection serverSection)
        {
            bool result = true;

            try
            {
                serverSection[NameServiceId] = ServiceId.ToString();
            }
            catch
            {
                result = false;
            }
            try
            {
                serverSection[NameServiceIdS] = ServiceIdS.ToString();
            }
            catch
            {
                result = false;
            }
            try
            {
                serverSection[NameServiceIdT] = ServiceIdT.ToString();
            }
            catch
            {
                result = false;
            }
            return result;
        }
    }

    /// <summary>
    /// Tray controller interface configuration item.
    /// </summary>
    public class TrayControllerInterfaceConfig : IConfigSection
    {
        public const string NameWcfPort = "WcfPort";

        /// <summary>
        /// Add a value for tray controller interface.
        /// </summary>
        /// <param name="wcfPort">Port for the WCF service.</param>
        public TrayControllerInterfaceConfig(uint wcfPort)
        {
            WcfPort = wcfPort;
        }

        /// <summary>
        /// The WCF port value.
        /// </summary>
        public uint WcfPort { get; private set; }

        /// <summary>
        /// Get the name of the configuration section.
        /// </summary>
        public string SectionName
        {
            get { return "TrayControllerInterface"; }
        }

        /// <summary>
        /// Initialize the tray controller interface configuration item with values from configuration section.
        /// </summary>
        /// <param name="serverSection">The name/value collection of the configuration section.</param>
        /// <returns>true if a successful initialization; false otherwise.</returns>
        public bool InitFromCollection(NameValueCollection serverSection)
        {
            bool result = true;

            try
            {
                // A negative or non-numeric value fails and keeps the earlier port.
                WcfPort = Convert.ToUInt32(serverSection[NameWcfPort]);
            }
            catch
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Convert the tray controller interface configuration item into a name/value collection for storage.
        /// </summary>
        /// <param name="serverSection">Empty name/value collection</param>
        /// <returns>true if a successful conversion; false otherwise.</returns>
        public bool ConvToCollection(NameValueCollection serverSection)
        {
            bool result = true;

            try
            {
                serverSection[NameWcfPort] = WcfPort.ToString();
            }
            catch
            {
                result = false;
            }

            return result;
        }
    }
}
