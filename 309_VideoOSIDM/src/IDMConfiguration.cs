using System;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Xml;
using VideoOS.IDM.Properties;
using VideoOS.Installer.Logging;

namespace VideoOS.IDM
{
    ///<summary>
    /// IDM configuration information
    ///</summary>
    public class IDMConfiguration
    {
        ///<summary>
        /// PartnerId info
        ///</summary>
        public string PartnerId { get; private set; }
        
        ///<summary>
        /// IDMId
        ///</summary>
        public Guid IDMId { get; private set; }

        ///<summary>
        /// Default language
        ///</summary>
        public string DefaultLanguage { get; private set; }

        ///<summary>
        /// Expiration time
        ///</summary>
        public DateTime ExpirationTime { get; private set; }

        ///<summary>
        /// Constructor
        ///</summary>
        public IDMConfiguration()
        {
            PartnerId = "";
            IDMId = Guid.Empty;
            DefaultLanguage = "en-US";
            ExpirationTime = DateTime.MaxValue;

            try
            {
                // Relative path resolves against the process working directory. The file is UTF-16
                // text holding Base64, and the decoded bytes are UTF-16 XML again.
                string content = File.ReadAllText("IDMConfig.txt", Encoding.Unicode);
                string configInfo = Encoding.Unicode.GetString(Convert.FromBase64String(content));
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(configInfo);
                // A missing element yields a null node, so InnerXml throws and the catch below
                // logs and rethrows.
                XmlNode node = doc.SelectSingleNode("//idmconfiguration/partnerid");
                PartnerId = node.InnerXml;
                node = doc.SelectSingleNode("//idmconfiguration/idmid");
                IDMId = new Guid(node.InnerXml);
                node = doc.SelectSingleNode("//idmconfiguration/defaultlanguage");
                DefaultLanguage = node.InnerXml;
                node = doc.SelectSingleNode("//idmconfiguration/expirationtime");
                // Parse follows the current culture, so the same date text can read differently on
                // other machines.
                ExpirationTime = DateTime.Parse(node.InnerXml);
            }
            catch (Exception ex)
            {
                string loginfo = string.Format("{0}{1}\n{2}", Resources.Log_Failed_To_Read_Configuration, ex.Message, ex.StackTrace);
                LogManager.Write(loginfo, System.Diagnostics.TraceEventType.Error);
                // Bare throw keeps the original stack trace. Any read, decode or parse failure
                // aborts construction.
                throw;
            }
        }
    }
}
