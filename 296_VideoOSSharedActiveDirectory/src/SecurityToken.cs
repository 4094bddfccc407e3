using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using VideoOS.Shared.ActiveDirectory.DataSet;

namespace VideoOS.Shared.ActiveDirectory
{
    /// <summary>
    /// A SecurityToken is a simple data item containing a user's ID, their
    /// password, a generated security token, the expiry isn't yet used, and
    /// the timestamp for when the security token was generated.  The security
    /// token is used in communications across distributed machines as
    /// a means to authenticate the information.
    /// </summary>
    [Serializable]
    public class SecurityToken
    {
        /// <summary>
        /// Default expires is one hour from generation
        /// </summary>
        public static readonly TimeSpan DefaultExpires = new TimeSpan(0, 1, 0, 0, 0);

        string _token;
        string _userID;
        TimeSpan _expires;
        DateTime _registrationTime;
        string _domainUsername;

        /// <summary>
        /// Compute a new security token - random string.
        /// </summary>
        /// <returns>string containing the random token</returns>
        private string NewToken()
        {
            byte[] myData = new byte[16];
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(myData);
            }
            return System.Convert.ToBase64String(myData);
        }

        /// <summary>
        /// Generated a securitytoken for a specific user
        /// </summary>
        /// <param name="userID">Security UserID (AD User SID)</param>
        /// <param name="domainUserName">Domain ID of user</param>
        /// <param name="expires">Durration of the SecurityToken</param>
        public SecurityToken(string userID, string domainUserName, TimeSpan expires)
        {
            _userID = userID;
            _expires = expires;
            _registrationTime = DateTime.Now;
            _token = NewToken();
            _domainUsername = domainUserName;
        }

        /// <summary>
        /// Generated a securitytoken for a specific user with the DefaultExpires time
        /// </summary>
        /// <param name="userID">Security UserID (AD User SID)</param>
        /// <param name="domainUserName">Domain ID of user</param>
        public SecurityToken(string userID, string domainUserName) : this(userID, domainUserName, SecurityToken.DefaultExpires) { }

        /// <summary>
        /// Load a security token from a string containing serialized XML.
        /// </summary>
        /// <param name="xml">string containing serialized XML</param>
        /// <returns>a securityobject resulting from the string</returns>
        public static SecurityToken LoadXml(string xml)
        {
            // A null input gives null, but an empty or token-less document still gives a token
            // with empty fields.
            if (xml == null)
            {
                return null;
            }

            StringReader sr = new StringReader(xml);
            XmlTextReader q = new XmlTextReader(sr);
            // DTDs are prohibited so a document cannot declare entities or fetch external
            // definitions.
            q.DtdProcessing = DtdProcessing.Prohibit;

            string lastElement = "";
            string token = "";
            string userid = "";
            string domainusername = "";
            DateTime registrationTime = new DateTime();
            TimeSpan expires = new TimeSpan();

            while (q.Read())
            {
                if (q.NodeType == XmlNodeType.Element)
                {
                    // Text is matched to the most recent element start, so element order matters
                    // and nesting is not checked.
                    lastElement = q.Name;
                }

                if (q.NodeType == XmlNodeType.Text)
                {
                    switch (lastElement)
                    {
                        case "token":
                            token = q.Value;
                            break;

                        case "userid":
                            userid = q.Value;
                            break;

                        case "domainusername":
                            domainusername = q.Value;
                            break;

                        case "registrationtime":
                            // Throws FormatException on a bad date; the time is read as written,
                            // with no time-zone conversion.
                            registrationTime = DateTime.Parse(q.Value, CultureInfo.InvariantCulture);
                            break;

                        case "timetoliveinsec":
                            // Convert.ToInt32 rejects fractional text such as "3600.5", so only
                            // whole seconds round-trip.
                            expires = new TimeSpan(0, 0, 0, Convert.ToInt32(q.Value));
                            break;
                    }
                }
            }

            // The constructor makes a fresh token and time; both are then overwritten with the
            // parsed values.
            SecurityToken securityToken = new SecurityToken(userid, domainusername, expires);
            securityToken.Token = token;
            securityToken.RegistrationTime = registrationTime;

            return securityToken;
        }

        /// <summary>
        /// Generate a serialized XML string representing a securitytoken object.
        /// </summary>
        /// <returns>string contain XML serialization of the object</returns>
        public string SaveAsXml()
        {
            MemoryStream memStream = new MemoryStream();
            XmlTextWriter w = new XmlTextWriter(memStream, System.Text.Encoding.UTF8);
            w.WriteStartDocument();
            w.WriteStartElement("securitytokeninformation");
            w.WriteElementString("token", _token);
            w.WriteElementString("userid", _userID);
            w.WriteElementString("domainusername", _domainUsername);
            w.WriteElementString("registrationtime", _registrationTime.ToString(CultureInfo.InvariantCulture));
            // Written as total seconds, e.g. the default one hour gives "3600".
            w.WriteElementString("timetoliveinsec", _expires.TotalSeconds.ToString(CultureInfo.InvariantCulture));
            w.WriteEndElement();
            w.WriteEndDocument();
            w.Flush();

            // Important:  Stream writer adds a BOM header to the XML stream, we need to skip that.
            return System.Text.Encoding.UTF8.GetString(memStream.ToArray()).Substring(1);
        }

        /// <summary>
        /// Get and set the user ID associated with this secure security token.
        /// </summary>
        public string UserID
        {
            get
            {
                return _userID;
            }
            set
            {
                _userID = value;
            }
        }

        /// <summary>
        /// Get and set the domain user name associated with this secure security token.
        /// </summary>
        public string DomainUserName
        {
            get
            {
                return _domainUsername;
            }
            set
            {
                _domainUsername = value;
            }
        }

        /// <summary>
        /// Get and set the contained security token.
        /// </summary>
        public string Token
        {
            get
            {
                return _token;
            }
            set
            {
                _token = value;
            }
        }

        /// <summary>
        /// Get and set the expires value for the security token. Not really used.
        /// </summary>
        public TimeSpan Expires
        {
            get
            {
                return _expires;
            }
            set
            {
                _expires = value;
            }
        }

        /// <summary>
        /// Get and set the registration time for the security token.
        /// </summary>
        public DateTime RegistrationTime
        {
            get
            {
                return _registrationTime;
            }
            set
            {
                _registrationTime = value;
            }
        }

        /// <summary>
        /// If the expires parameter is set, can determine if the security token has expired
        /// if not used elsewhere.
        /// </summary>
        public bool IsExpired
        {
            get
            {
                // Expired once now minus the lifetime passes the registration time, e.g.
                // registered 10:00 with 1 hour is expired after 11:00. Local time is used on both
                // sides.
                return DateTime.Now - Expires > _registrationTime;
            }
        }
    }
}
