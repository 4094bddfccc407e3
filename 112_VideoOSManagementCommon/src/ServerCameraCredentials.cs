using System;
using System.Collections.Generic;
using System.Xml;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// An object describing a credential to be used to aid connections to off-device devices.
    /// </summary>
    public class ServerCameraCredential
    {
        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        public ServerCameraCredential(string userName, string password)
        {
            UserName = userName;
            Password = password;
        }

        /// <summary>
        /// The user name
        /// </summary>
        public string UserName { get; private set; }

        /// <summary>
        /// The password
        /// </summary>
        public string Password { get; private set; }
    }

    /// <summary>
    /// An object enabling forcing and locking of client profile settings
    /// </summary>
    public class ClientProfileSetting
    {
        /// <summary>
        /// A setting structure combining key,value,locked into one data structure
        /// </summary>
        /// <param name="key">The key corresponding to the value,ex. ClientSettings/HideMasking</param>
        /// <param name="value">The value of the setting</param>
        /// <param name="locked">true for locked, false for non locked</param>
        public ClientProfileSetting(string key, string value, bool locked)
        {
            Key = key;
            Value = value;
            Locked = locked;
        }

        /// <summary>
        /// The key of the setting.
        /// </summary>
        public string Key { get; private set; }

        /// <summary>
        /// The value of the setting.
        /// </summary>
        public string Value { get; set; }
        
        /// <summary>
        /// Indicating the lock state of the setting.
        /// </summary>
        public bool Locked { get; set; }
    }

    /// <summary>
    /// An object describing an entire collection of server camera credentials.
    /// Convenience methods are provided for serializing and de-serializing this list to and from xml.
    /// </summary>
    public class ServerCameraCredentials : List<ServerCameraCredential>
    {
        /// <summary>
        /// Returns a serialized credentials collection in xml format
        /// </summary>
        /// <param name="cameraCredentials"></param>
        /// <returns></returns>
        public static string GetAsXml(ServerCameraCredentials cameraCredentials)
        {
            if (cameraCredentials == null)
                throw new ArgumentNullException("cameraCredentials");
            
            return GetAsXml(cameraCredentials.ToArray());
        }

        /// <summary>
        /// Returns a serialized credentials collection in xml format
        /// </summary>
        /// <param name="cameraCredentials"></param>
        /// <returns></returns>
        public static string GetAsXml(ServerCameraCredential[] cameraCredentials)
        {
            // The null check below this one always passes, since null has already thrown here.
            if (cameraCredentials == null)
                throw new ArgumentNullException("cameraCredentials");

            var XmlStr = "<CameraCredentials></CameraCredentials>";
            var doc = new XmlDocument();
            doc.LoadXml(XmlStr);
            var elm = doc.DocumentElement;

            if (cameraCredentials != null)
            {
                foreach (var cameraCredential in cameraCredentials)
                {
                    var credElm = doc.CreateNode(XmlNodeType.Element, "CameraCredential", null);

                    // Attributes are built through the DOM, which escapes special characters. The
                    // password is written as plain text.
                    var attr = doc.CreateNode(XmlNodeType.Attribute, "userName", null);
                    attr.Value = cameraCredential.UserName;
                    credElm.Attributes.SetNamedItem(attr);

                    attr = doc.CreateNode(XmlNodeType.Attribute, "password", null);
                    attr.Value = cameraCredential.Password;
                    credElm.Attributes.SetNamedItem(attr);

                    elm.AppendChild(credElm);
                } 
            }
            return doc.OuterXml;
        }

        /// <summary>
        /// Returns a de-serialized collection of server camera credentials
        /// </summary>
        /// <param name="cameraCredentialsXml"></param>
        /// <returns></returns>
        public static ServerCameraCredentials GetFromXml(string cameraCredentialsXml)
        {
            var ccs = new ServerCameraCredentials();
            if (!String.IsNullOrEmpty(cameraCredentialsXml))
            {
                var doc = new XmlDocument();
                doc.LoadXml(cameraCredentialsXml);
                var elm = doc.DocumentElement;

                if (elm.Name == "CameraCredentials")
                {
                    foreach (XmlNode n in elm.ChildNodes)
                    {
                        if (n.Name == "CameraCredential")
                        {
                            XmlNode attribNode;
                            string un = null;
                            string pw = null;
                            attribNode = n.Attributes.GetNamedItem("userName");
                            // An entry with no userName is skipped. A missing password becomes
                            // null.
                            if (attribNode != null)
                            {
                                un = attribNode.Value;
                                attribNode = n.Attributes.GetNamedItem("password");
                                if (attribNode != null)
                                {
                                    pw = attribNode.Value;
                                }
                                var cc = new ServerCameraCredential(un, pw);
                                ccs.Add(cc);
                            }
                        } 
                    }
                }
            }
            return ccs;
        }
    }
}
