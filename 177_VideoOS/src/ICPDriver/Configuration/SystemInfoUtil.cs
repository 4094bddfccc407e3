/*
 * Fetches a server's system-information and site-information XML over HTTP and pulls identifying
 * values out of it. Both public methods follow the same two-step pattern. First they send a
 * request that lets the framework handle the credentials. If that yields nothing usable, they send
 * a second request that carries a hand-built Basic Authorization header. DoGetXmlDocument does the
 * transfer for both: it detects the declared text encoding and strips a UTF-8 byte order mark
 * before parsing. The callers catch errors raised during the requests, so a failure shows up as a
 * null result or Guid.Empty.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

namespace VideoOS.ICPDriver.Configuration
{
    /// <summary>
    /// Carries the values read from the first engine element of the system-information response,
    /// together with the whole parsed document for callers that need more.
    /// </summary>
    internal class SystemInfoResult
    {
        public string ServerName { get; set; }
        public string ServerType { get; set; }

        public Guid ServerId { get; set; }

        public string ProductVersion { get; set; }

        public string ProductName { get; set; }

        public string SLC { get; set; }

        public string ConfigurationUrl { get; set; }

        public XmlDocument SystemInfoXml { get; set; }
    }

    internal static class SystemInfoUtil
    {
        /// <summary>
        /// An attempt succeeds only when the response parses and its /methodresponse/userok text is
        /// exactly yes, compared case-sensitively; a missing node or any other text counts as a
        /// failure. Returns null when both attempts fail.
        /// </summary>
        public static SystemInfoResult GetSystemInfoResult(Uri serverAddress, ICredentials credentials)
        {
            // Request 'systeminfo.xml' from the server using Basic Authentication.
            Uri httpUri = new UriBuilder(serverAddress.Scheme, serverAddress.Host, serverAddress.Port, "/systeminfo.xml", "?suppress-slave-info=yes").Uri;

            // ***** Send the 'systeminfo.xml' request to the server...
            System.Net.Cache.HttpRequestCachePolicy policy = new System.Net.Cache.HttpRequestCachePolicy(System.Net.Cache.HttpRequestCacheLevel.NoCacheNoStore);
            // The URI keeps only the scheme, host and port of serverAddress; any path or query it
            // had is replaced.
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(httpUri);
            httpWebRequest.Credentials = credentials;
            // NoCacheNoStore makes every call reach the server instead of returning a cached copy.
            httpWebRequest.CachePolicy = policy;
            httpWebRequest.PreAuthenticate = true;

            // Stays false on any exception, so the header-based attempt below still runs.
            bool systemInfoRequestStatus = false;
            XmlDocument xmlDocument = null;
            try
            {
                xmlDocument = DoGetXmlDocument(httpWebRequest);
                if (xmlDocument != null)
                {
                    XmlNode userOkNode = xmlDocument.SelectSingleNode("/methodresponse/userok");
                    if (userOkNode != null)
                    {
                        if (userOkNode.InnerText.Equals("yes"))
                        {
                            systemInfoRequestStatus = true;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            // The retry is skipped when the credentials hold nothing for Basic on this address;
            // the method then returns null.
            if (!systemInfoRequestStatus)
            {
                // Get the Basic Authentication information.
                NetworkCredential networkCredential = credentials.GetCredential(serverAddress, "Basic");
                if (networkCredential != null)
                {
                    // Encode the username and password.
                    string token = Convert.ToBase64String(Encoding.ASCII.GetBytes(string.Format("{0}:{1}", networkCredential.UserName, networkCredential.Password)));

                    // Place the encoded Basic Authentication information in the web request header.
                    HttpWebRequest httpWebRequestV2 = (HttpWebRequest)WebRequest.Create(httpUri);
                    // This request sets no Credentials, cache policy or timeout, so authentication
                    // rests on this header alone and the framework defaults apply.
                    httpWebRequestV2.Headers.Add("Authorization", "Basic " + token);

                    try
                    {
                        xmlDocument = DoGetXmlDocument(httpWebRequestV2);
                        if (xmlDocument != null)
                        {
                            XmlNode userOkNode = xmlDocument.SelectSingleNode("/methodresponse/userok");
                            if (userOkNode != null)
                            {
                                if (userOkNode.InnerText.Equals("yes"))
                                {
                                    systemInfoRequestStatus = true;
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            SystemInfoResult systemInfoResult = null;
            // Build the result, if the 'systeminfo.xml' request was accepted.
            if (systemInfoRequestStatus)
            {
                // Reached only after a successful attempt, so xmlDocument is non-null here.
                XmlNode parentNode = xmlDocument.SelectSingleNode("/methodresponse/engines");
                systemInfoResult =new SystemInfoResult();
                systemInfoResult.SystemInfoXml = xmlDocument;

                // Only the first child of engines is read; any further engines in the response are
                // ignored.
                XmlNode node = parentNode.FirstChild;

                XmlNode guidNode = node.SelectSingleNode("guid");
                if (guidNode != null)
                {
                    // Unlike the request steps, this parse sits outside any try, so a malformed
                    // guid throws out of the method.
                    systemInfoResult.ServerId = new Guid(guidNode.InnerText);
                }

                // Defaults to empty rather than null, unlike the string properties that are filled
                // from attributes.
                systemInfoResult.ConfigurationUrl = string.Empty;
                XmlNode configurationUrlNode = node.SelectSingleNode("configurationurl");
                if (configurationUrlNode != null)
                {
                    systemInfoResult.ConfigurationUrl = configurationUrlNode.InnerText;
                }

                // Attribute names must match exactly; unrecognised attributes are skipped, and
                // absent ones leave their property null.
                foreach (XmlAttribute a in node.Attributes)
                {
                    switch (a.Name)
                    {
                        case "name":
                            systemInfoResult.ServerName = a.InnerText;
                            break;
                        case "servertype":
                            systemInfoResult.ServerType = a.InnerText;
                            break;
                        case "productversion":
                            systemInfoResult.ProductVersion = a.InnerText;
                            break;
                        case "productname":
                            systemInfoResult.ProductName = a.InnerText;
                            break;
                        case "licensekey":
                            systemInfoResult.SLC = a.InnerText;
                            break;
                    }
                }

            }

            return systemInfoResult;
        }

        /// <summary>
        /// Makes the same two attempts as GetSystemInfoResult but returns the site engine id, or
        /// Guid.Empty when neither attempt yields a parsable id.
        /// </summary>
        public static Guid GetSiteInfoId(Uri serverAddress, ICredentials credentials)
        {
            Guid result = Guid.Empty;
            // Request 'SiteInfo.xml' from the server using Basic Authentication.
            Uri httpUri = new UriBuilder(serverAddress.Scheme, serverAddress.Host, serverAddress.Port, "/SiteInfo.xml").Uri;

            // ***** Send the 'SiteInfo.xml' request to the server...
            System.Net.Cache.HttpRequestCachePolicy policy = new System.Net.Cache.HttpRequestCachePolicy(System.Net.Cache.HttpRequestCacheLevel.NoCacheNoStore);
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(httpUri);
            httpWebRequest.Credentials = credentials;
            httpWebRequest.CachePolicy = policy;
            httpWebRequest.PreAuthenticate = true;
            // The 15-second limit applies only to this first request; the retry keeps the
            // framework default.
            httpWebRequest.Timeout = 15000;

            XmlDocument xmlDocument = null;
            try
            {
                xmlDocument = DoGetXmlDocument(httpWebRequest);
                if (xmlDocument != null)
                {
                    XmlNode siteInfoIdNode = xmlDocument.SelectSingleNode("/methodresponse/siteinfo/engine/id");
                    if (siteInfoIdNode != null)
                    {
                        // A malformed id throws a FormatException, which the catch absorbs; result
                        // stays empty, and that triggers the retry.
                        result = new Guid(siteInfoIdNode.InnerText);
                    }
                }
            }
            catch (Exception)
            {
            }

            if (result == Guid.Empty)
            {
                // Get the Basic Authentication information.
                NetworkCredential networkCredential = credentials.GetCredential(serverAddress, "Basic");
                if (networkCredential != null)
                {
                    // Encode the username and password.
                    string token = Convert.ToBase64String(Encoding.ASCII.GetBytes(string.Format("{0}:{1}", networkCredential.UserName, networkCredential.Password)));

                    // Place the encoded Basic Authentication information in the web request header.
                    HttpWebRequest httpWebRequestV2 = (HttpWebRequest)WebRequest.Create(httpUri);
                    httpWebRequestV2.Headers.Add("Authorization", "Basic " + token);

                    try
                    {
                        xmlDocument = DoGetXmlDocument(httpWebRequestV2);
                        if (xmlDocument != null)
                        {
                            XmlNode siteInfoIdNode = xmlDocument.SelectSingleNode("/methodresponse/siteinfo/engine/id");
                            if (siteInfoIdNode != null)
                            {
                                result = new Guid(siteInfoIdNode.InnerText);
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            return result;
        }


        /// <summary>
        /// Returns the parsed document for a 200 response and null for any other status that does
        /// not throw; errors, parse failures included, propagate to the caller.
        /// </summary>
        private static XmlDocument DoGetXmlDocument(HttpWebRequest httpWebRequest)
        {
            try
            {
                using (HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse())
                {
                    // GetResponse already throws for error statuses, so this check only filters
                    // out other success codes.
                    if (httpWebResponse.StatusCode == HttpStatusCode.OK)
                    {
                        byte[] streamBytes;

                        using (Stream responseStream = httpWebResponse.GetResponseStream())
                        using (MemoryStream memoryStream = new MemoryStream())
                        {
                            responseStream.CopyTo(memoryStream);
                            streamBytes = memoryStream.ToArray();
                        }

                        // This ASCII decoding is used only to find the encoding declaration; the
                        // text handed to the parser is decoded again below.
                        string responseString = Encoding.ASCII.GetString(streamBytes);

                        //
                        // Get the response encoding string specified in the XML file...
                        //
                        string encodingString = "";
                        // Adding 10 skips the text encoding=" and lands on the first character of
                        // the name; if the word is absent, IndexOf gives -1 and the sum 9 fails
                        // the check. For <?xml version="1.0" encoding="utf-8"?> the word starts at
                        // 20, the name at 30 and the closing quote at 35, which gives utf-8.
                        int encodingIndex = responseString.IndexOf("encoding", StringComparison.Ordinal) + 10;
                        if (encodingIndex >= 10)
                        {
                            // When no closing quote follows, encodingString stays empty.
                            int encodingIndexEnd = responseString.IndexOf("\"", encodingIndex, StringComparison.Ordinal);
                            if (encodingIndexEnd > encodingIndex)
                            {
                                encodingString = responseString.Substring(encodingIndex, encodingIndexEnd - encodingIndex);
                            }
                        }

                        //
                        // Determine the response encoding...
                        //
                        Encoding encoding;
                        try
                        {
                            // An empty or unknown name makes GetEncoding throw, so the document is
                            // then decoded as UTF-8.
                            encoding = Encoding.GetEncoding(encodingString);
                        }
                        catch (Exception)
                        {
                            encoding = Encoding.UTF8;
                        }

                        XmlDocument xmlDocument = new XmlDocument();
                        // A null resolver keeps the parser from fetching external DTDs or entities
                        // that the response refers to.
                        xmlDocument.XmlResolver = null;

                        string xmlString;
                        // A leading 0xEF is taken as the start of the three-byte UTF-8 byte order
                        // mark, and those three bytes are skipped so that LoadXml does not see
                        // them.
                        if (streamBytes[0] == 0xEF) //UTF8 encoding..
                        {
                            xmlString = encoding.GetString(streamBytes, 3, streamBytes.Length - 3);
                        }
                        else
                        {
                            xmlString = encoding.GetString(streamBytes);
                        }
                        xmlDocument.LoadXml(xmlString);
                        return xmlDocument;
                    }
                }
            }
            catch (Exception)
            {
                // Rethrowing leaves error handling to the callers, which catch every exception.
                throw;
            }

            // Reached only when the status was not 200.
            return null;
        }
    }
}
