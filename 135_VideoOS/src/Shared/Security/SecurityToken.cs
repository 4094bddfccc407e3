using System;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.IO;
using System.Net.Sockets;
using System.Globalization;

namespace VideoOS.Shared.Security
{
    /// <summary>
    /// A temporary security token. Designed to be handled by the .NET Remoting framework.
    /// </summary>
    [Serializable]
    public class SecurityToken
    {
        private string _token;  //Security token supposed to be secret between client and server but contained in object
        private string _userID;
        private TimeSpan _expires;
        private DateTime _registrationTime;    //The time when the token was first created or deserialized.
        private string _domainUsername;
        /// <summary>
        /// Default time a new token is valid.
        /// </summary>
        public static readonly TimeSpan DefaultExpires = new TimeSpan(0, 1, 0, 0, 0);
        /// <summary>
        /// Simple way to delay removal so that old tokens that are a bit used a bit too long (close to expire) have the 
        /// possibility to get in another token before the verification gets changed to deny
        /// </summary>
        public static readonly TimeSpan ExtraTimeBeforeRemoval = new TimeSpan(0, 0, 5, 0, 0);

        private static string NewToken()
        {
            // 16 random bytes encode to a 24 character Base64 string ending in "==".
            byte[] tokenBytes = new byte[16];

            // Generate a truely random set of bytes for the token
            using (RNGCryptoServiceProvider randomProvider = new RNGCryptoServiceProvider())
            {
                randomProvider.GetBytes(tokenBytes);
            }

            // Convert the binary form of token to a readable string token
            return Convert.ToBase64String(tokenBytes);
        }

        /// <summary>
        /// Used by LoadXml to rebuild a token with its original value and times instead of creating
        /// a new one.
        /// </summary>
        internal SecurityToken(string userID, string domainUserName, string token, DateTime registrationTime, TimeSpan expires)
        {
            _userID = userID;
            _expires = expires;
            _registrationTime = registrationTime;
            _token = token;
            _domainUsername = domainUserName;
        }

        /// <summary>
        /// Creates a new temporary security token
        /// </summary>
        public SecurityToken(string userID, string domainUserName) : this(userID, domainUserName, NewToken(), DateTime.UtcNow, DefaultExpires)
        {
        }

        /// <summary>
        /// Using cache to make loading a token as fast as possible
        /// </summary>
        /// <param name="xml">A serialized Security token to create object</param>
        public static SecurityToken LoadXml(string xml)
        {
            if (xml == null)
            {
                return null;
            }

            StringReader stringReader = new StringReader(xml);
            XmlTextReader xmlReader = new XmlTextReader(stringReader);
            // DTDs and external resolution are switched off so the input cannot pull in outside
            // entities.
            xmlReader.DtdProcessing = DtdProcessing.Ignore;
            xmlReader.XmlResolver = null;

            string name = string.Empty;
            string token = string.Empty;
            string userId = string.Empty;
            string domainUsername = string.Empty;
            // Any element missing from the XML leaves its default: empty strings,
            // DateTime.MinValue and a zero lifetime, so such a token is already expired.
            DateTime registrationTime = new DateTime();
            TimeSpan expires = new TimeSpan();

            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == System.Xml.XmlNodeType.Element)
                {
                    // The last opened element name decides which field the following text node
                    // fills; unknown elements are ignored.
                    name = xmlReader.Name;
                }

                // What is the element tag?
                if (xmlReader.NodeType == System.Xml.XmlNodeType.Text)
                {
                    switch (name)
                    {
                        case "token":
                            {

                                token = xmlReader.Value;
                                break;
                            }
                        case "userid":
                            {
                                userId = xmlReader.Value;
                                break;
                            }
                        case "domainusername":
                            {
                                domainUsername = xmlReader.Value;
                                break;
                            }
                        case "registrationtime":
                            {
                                // Must parse the same invariant format SaveAsXml writes;
                                // AdjustToUniversal keeps the time comparable with
                                // DateTime.UtcNow.
                                registrationTime = DateTime.Parse(xmlReader.Value, CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.AdjustToUniversal);
                                break;
                            }
                        case "timetoliveinsec":
                            {
                                // Convert.ToInt32 throws on a fractional value, so the writer must
                                // emit whole seconds; the default lifetime gives "3600".
                                expires = new TimeSpan(0, 0, 0, Convert.ToInt32(xmlReader.Value, CultureInfo.InvariantCulture));
                                break;
                            }
                    }
                }
            }
            SecurityToken st = new SecurityToken(userId, domainUsername, token, registrationTime, expires);
            return st;
        }

        /// <summary>
        /// Produce a string containing the token.
        /// </summary>
        public string SaveAsXml()
        {
            StringBuilder stringBuilder = new StringBuilder();
            XmlTextWriter xmlWriter = new XmlTextWriter(new StringWriter(stringBuilder, CultureInfo.InvariantCulture));
            xmlWriter.WriteStartElement("securitytoken");
            xmlWriter.WriteElementString("token", _token);
            xmlWriter.WriteElementString("userid", _userID);
            xmlWriter.WriteElementString("domainusername", _domainUsername);
            // Invariant culture writes the time without a zone, so the reader treats it as the
            // registration time in UTC.
            xmlWriter.WriteElementString("registrationtime", _registrationTime.ToString(CultureInfo.InvariantCulture));
            xmlWriter.WriteElementString("timetoliveinsec", _expires.TotalSeconds.ToString(CultureInfo.InvariantCulture));
            xmlWriter.WriteEndElement();
            xmlWriter.Close();
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Returns the Sid corresponding to the user of this token.
        /// </summary>
        public string UserID
        {
            get
            {
                return _userID;
            }
        }

        /// <summary>
        /// Returns the DomainUserName corresponding to the user of this token.
        /// </summary>
        public string DomainUserName
        {
            get
            {
                return _domainUsername;
            }
        }

        /// <summary>
        /// Gets the textual secure token.
        /// </summary>
        public string Token
        {
            get
            {
                return _token;
            }
        }

        /// <summary>
        /// Returns how long the token is valid
        /// </summary>
        public TimeSpan Expires
        {
            get
            {
                return _expires;
            }
        }

        /// <summary>
        /// The time when the token was first created
        /// </summary>
        public DateTime RegistrationTime
        {
            get
            {
                return _registrationTime;
            }
        }

        /// <summary>
        /// Returns true if the token has expired.
        /// </summary>
        public bool IsExpired
        {
            get
            {
                // An hour after registration with the default lifetime the token is expired, while
                // the handler still keeps it for five more minutes.
                return (DateTime.UtcNow > (_registrationTime + _expires));
            }
        }

        /// <summary>
        /// Returns true if the token is close to expired, i.e. below 10% valid time left.
        /// </summary>
        public bool IsCloseToExpire
        {
            get
            {
                // Percentage of time expected to be use to the first verification call
                TimeSpan timeLeft = new TimeSpan(_expires.Ticks / 10); // Percentage of time expected to be use to the first verification call
                return (DateTime.UtcNow > (_registrationTime + _expires - timeLeft));
            }
        }

        /// <summary>
        /// Returns true if the token has expired and the extra time before removal has passed
        /// </summary>
        public bool IsExpiredAndOkToRemove
        {
            get
            {
                // With defaults the token may be removed 65 minutes after registration.
                return (DateTime.UtcNow > (_registrationTime + _expires + ExtraTimeBeforeRemoval));
            }
        }
    }
}
