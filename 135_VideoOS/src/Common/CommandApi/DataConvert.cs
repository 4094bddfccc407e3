/*
 * Fetches a server's system info XML over HTTP and converts it into the proxy configuration
 * objects. GetImageServerDocument requests /systeminfo.xml and, if the reply does not report the
 * user as accepted, retries once with an explicit Basic Authorization header.
 * ConvertSystemXmlToProxy then runs a fixed sequence of private readers over the parsed document,
 * mostly walking the engine elements under /methodresponse/engines. Each reader fills one array
 * property of the shared ConfigurationInfo and puts the newly read items ahead of anything that
 * property already held. ReadRecorders goes down through FillRecorderInfo into per-device helpers.
 * Most readers expect the elements they read to exist and let null-reference or parse exceptions
 * propagate to the caller.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Xml;
using System.Xml.XPath;
using VideoOS.Common.CommandApi;
using VideoOS.Common.Proxy.Server;
using VideoOS.Common.Proxy.Server.WCF;

namespace VideoOS.Common.CommandApi
{
    /// <summary>
    /// Convertion code for converting from the data structure in the ServerConfiguration (SystemXml)to
    /// the proxy classes defined in VideoOS.Common.Proxy.Server.
    /// <para>Lives in VideoOS.Shared.dll</para>
    /// </summary>
    public static class DataConvert
    {
        /// <summary>
        /// The name of the default camera group that hardware setup creates (064's HardwareSetupInfoManager, with the
        /// setup's DefaultCameraGroupName text): the desktop client shows that group under its own localized name.
        /// </summary>
        public const string CamerasConstant = "Cameras";

        /// <summary>
        /// Get the xml representation of the configuration from the image server.
        /// </summary>
        /// <param name="serverAddress">Image/Management servers address</param>
        /// <param name="credentials">Credentials to authenticate at the image server</param>
        /// <returns>XmlDocument with the configuration or null if it couldn't be obtainded</returns>
        public static XmlDocument GetImageServerDocument(Uri serverAddress, ICredentials credentials)
        {
            Uri uri = new UriBuilder(serverAddress.Scheme, serverAddress.Host, serverAddress.Port, "/systeminfo.xml").Uri;
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(uri);
            // The first attempt leaves authentication to the credentials object and the normal
            // challenge and response exchange.
            httpWebRequest.Credentials = credentials;
            // This call returns a document, returns null for a non-OK status that did not throw,
            // or throws. An exception here reaches the caller without the retry below.
            XmlDocument xmlDocument = DataConvert.DoGetImageServerDocument(httpWebRequest);
            if (xmlDocument != null)
            {
                // The server marks an accepted user with a userok element whose text is exactly
                // "yes". A missing element or any other text, in any case, counts as not accepted.
                XmlNode xmlNode = xmlDocument.SelectSingleNode("/methodresponse/userok");
                if (xmlNode == null || !xmlNode.InnerText.Equals((object)"yes"))
                {
                    // Asks the credentials for a username and password under the Basic scheme for
                    // this address. A credential cache with no Basic entry yields null, and the
                    // first document is then returned unchanged.
                    NetworkCredential networkCredential = credentials.GetCredential(serverAddress, "Basic");
                    if (networkCredential != null)
                    {
                        // Builds the standard Basic value: the ASCII bytes of "UserName:Password"
                        // encoded as base64. ASCII encoding turns characters outside its range
                        // into question marks before encoding.
                        string base64String = Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(networkCredential.UserName + ":" + networkCredential.Password));
                        // A new request object is needed because an HttpWebRequest can only be
                        // sent once.
                        HttpWebRequest httpWebRequest1 = (HttpWebRequest)WebRequest.Create(uri);
                        // The header goes out with the first packet of this request instead of
                        // waiting for a challenge.
                        httpWebRequest1.Headers.Add("Authorization", "Basic " + base64String);
                        // The second reply replaces the first whether or not it reports userok, so
                        // the result still has to be checked by whoever uses it.
                        xmlDocument = DataConvert.DoGetImageServerDocument(httpWebRequest1);
                    }
                }
            }
            // The result is null only when a request ended with a non-OK status and no exception.
            return xmlDocument;
        }

        /// <summary>
        /// Obtain the configuration xml document from the image server.
        /// </summary>
        /// <param name="httpWebRequest">request</param>
        /// <returns>XmlDocument</returns>
        public static XmlDocument DoGetImageServerDocument(HttpWebRequest httpWebRequest)
        {
            try
            {
                // GetResponse throws WebException for error statuses, which lands in the outer
                // catch and is rethrown.
                HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                // Success codes other than 200 skip parsing and fall through to the final return
                // of null.
                if (httpWebResponse.StatusCode == HttpStatusCode.OK)
                {
                    byte[] buffer;
                    // The whole body is buffered so it can be decoded twice: once to find the
                    // declared encoding and once to get the text.
                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        httpWebResponse.GetResponseStream().CopyTo(memoryStream);
                        buffer = memoryStream.ToArray();
                    }
                    System.Text.Encoding encoding;
                    // A plain ASCII view is enough to find the XML declaration's encoding
                    // attribute, because its name and value are written in ASCII characters.
                    string str = System.Text.Encoding.ASCII.GetString(buffer);
                    string name = "";
                    // Adding ten skips the characters encoding=" and lands on the first character
                    // of the value. For <?xml version="1.0" encoding="utf-8"?>, num points at the
                    // u, and the next double quote ends the name "utf-8".
                    int num = str.IndexOf("encoding") + 10;
                    if (num >= 0)
                    {
                        int length = str.IndexOf("\"", num);
                        // The value is taken only when a double quote follows after num; otherwise
                        // name keeps its initial value.
                        if (length > num)
                        {
                            name = str.Substring(num, length - num);
                        }
                    }
                    // GetEncoding throws for a name the runtime does not recognise, and that
                    // exception selects UTF-8 instead.
                    try
                    {
                        encoding = System.Text.Encoding.GetEncoding(name);
                    }
                    catch (Exception)
                    {
                        encoding = System.Text.Encoding.UTF8;
                    }
                    try
                    {
                        XmlDocument doc = new XmlDocument();
                        // With no XmlResolver, LoadXml does not fetch external DTDs or entities
                        // referenced by the server's reply.
                        doc.XmlResolver = null;
                        // LoadXml receives an already decoded string, so the encoding named in the
                        // declaration plays no further part in parsing.
                        doc.LoadXml(encoding.GetString(buffer));
                        return doc;
                    }
                    catch (Exception e)
                    {
                        // Parse errors are traced here and rethrown, and the outer catch traces
                        // them again before they leave the method.
                        Trace.WriteLine(e.GetType() + ": " + e.Message + "\n" + e.StackTrace);
                        throw e;
                    }
                }
            }
            catch (Exception e)
            {
                // Network, HTTP and parse failures all leave this method as exceptions after
                // tracing, not as a null result.
                Trace.WriteLine(e.GetType() + ": " + e.Message + "\n" + e.StackTrace);
                throw e;
            }
            // This line is reached only for a non-OK status code that GetResponse did not turn
            // into an exception.
            return null;
        }

        /// <summary>
        /// Whether a server's system info reply describes its engines, as a slave system's does.
        /// </summary>
        public static bool IsValidSlaveSystemInfoXml(IXPathNavigable serverConfig)
        {
            // Returns true when at least one engine element is present under
            // /methodresponse/engines. A null document gives false instead of throwing.
            return serverConfig != null && serverConfig.CreateNavigator().SelectSingleNode("/methodresponse/engines/engine") != null;
        }

        /// <summary>
        /// Returns 'name' attribute of master engine if found or first available engine found or "".
        /// </summary>
        /// <param name="serverConfig"></param>
        /// <returns></returns>
        public static string GetMasterEngineName(IXPathNavigable serverConfig)
        {
            if (serverConfig == null)
                throw new ArgumentNullException("serverConfig");

            string name = string.Empty;
            XPathNavigator nav = serverConfig.CreateNavigator(); // break out of loop as soon as master is found

            // XPath string equality is case-sensitive, so only master="yes" in lower case marks
            // the master here. ReadMatrixMonitors and ReadRecorders ignore case when checking the
            // same attribute.
            XPathNavigator theMaster = nav.SelectSingleNode("/methodresponse/engines/engine[@master = \"yes\"]");

            // GetAttribute returns an empty string when the element has no name attribute, so the
            // result can be empty even though an engine was found.
            if (theMaster != null)
                name = theMaster.GetAttribute("name", string.Empty);
            else
            {
                // Without a master, the first engine in document order is used. A document with no
                // engines at all throws InvalidOperationException instead of returning an empty
                // name.
                XPathNavigator engineNode = nav.SelectSingleNode("/methodresponse/engines/engine");
                if (engineNode != null)
                    name = engineNode.GetAttribute("name", string.Empty);
                else
                    throw new InvalidOperationException("No engine found");
            }

            return name;
        }

        /// <summary>
        /// Convert the information from the image server to the proxy format
        /// </summary>
        /// <param name="proxy">ConfigurationInfo</param>
        /// <param name="serverConfig">To get the information from</param>
        public static void ConvertSystemXmlToProxy(ConfigurationInfo proxy, XmlDocument serverConfig)
        {
            if (proxy == null)
            {
                proxy = new ConfigurationInfo();
            }
            // Each step below writes its own property on proxy and places its new items before the
            // ones already there. Calling this twice with two servers' documents therefore merges
            // them, with the later server's items first. Configuration, access rights and licenses
            // follow the different rules noted on their readers.
            ReadSystemConfiguration(proxy, serverConfig);
            // Access rights are set only when proxy has none yet, so with several documents the
            // first one's rights are kept.
            ReadApplicationSecurity(proxy, serverConfig);
            ReadLicenses(proxy, serverConfig);
            ReadEventTypes(proxy, serverConfig);
            ReadAlertTypes(proxy, serverConfig);
            // Recorders carry the devices: cameras, microphones, speakers and outputs, each with
            // its security settings.
            ReadRecorders(proxy, serverConfig);
            ReadDeviceMappings(proxy, serverConfig);
            ReadMatrixMonitors(proxy, serverConfig);
            // The Generate steps build their groups directly from the XML, one top-level group per
            // engine. They do not use the type arrays read above, so their position after the
            // readers is not required by any data they share.
            GenerateCameraGroups(proxy, serverConfig);
            GenerateOutputGroups(proxy, serverConfig);
            GenerateEventTypeGroups(proxy, serverConfig);
            GenerateAlertTypeGroups(proxy, serverConfig);
        }

        /// <summary>
        /// read the device mappings
        /// </summary>
        /// <param name="proxy">ConfigurationInfo object to extend</param>
        /// <param name="serverConfig">XmlDocument with SS configuration</param>
        private static void ReadDeviceMappings(ConfigurationInfo proxy, XmlDocument serverConfig)
        {
            List<DeviceMappingInfo> deviceMappingInfos = new List<DeviceMappingInfo>();
            // Mappings are read from two places: inside each engine here, and at the root of the
            // reply in the second loop.
            foreach (XmlNode xmlNode1 in serverConfig.SelectNodes("/methodresponse/engines/engine"))
            {
                foreach (XmlNode xmlNode2 in xmlNode1.SelectNodes("devicemappings/devicemapping"))
                {
                    DeviceMappingInfo deviceMappingInfo = new DeviceMappingInfo();
                    XmlNode xmlNode3 = xmlNode2.SelectSingleNode("device1guid");
                    // A mapping is kept only when both device1guid and device2guid are present.
                    // new Guid throws FormatException for malformed text, which aborts the whole
                    // conversion.
                    if (xmlNode3 != null)
                    {
                        deviceMappingInfo.DeviceA = new Guid(xmlNode3.InnerText);
                        XmlNode xmlNode4 = xmlNode2.SelectSingleNode("device2guid");
                        if (xmlNode4 != null)
                        {
                            deviceMappingInfo.DeviceB = new Guid(xmlNode4.InnerText);
                            deviceMappingInfos.Add(deviceMappingInfo);
                        }
                    }
                }
            }
            // Mappings from both sources go into one list, and no duplicates are removed.
            foreach (XmlNode xmlNode in serverConfig.SelectNodes("/methodresponse/devicemappings/devicemapping"))
            {
                DeviceMappingInfo deviceMappingInfo1 = new DeviceMappingInfo();
                XmlNode xmlNode1 = xmlNode.SelectSingleNode("device1guid");
                if (xmlNode1 != null)
                {
                    deviceMappingInfo1.DeviceA = new Guid(xmlNode1.InnerText);
                    XmlNode xmlNode2 = xmlNode.SelectSingleNode("device2guid");
                    if (xmlNode2 != null)
                    {
                        deviceMappingInfo1.DeviceB = new Guid(xmlNode2.InnerText);
                        deviceMappingInfos.Add(deviceMappingInfo1);
                    }
                }
            }
            // Mappings already on proxy are placed after the new ones.
            if (proxy.DeviceMappings != null)
            {
                deviceMappingInfos.AddRange(proxy.DeviceMappings);
            }
            proxy.DeviceMappings = deviceMappingInfos.ToArray();
        }

        /// <summary>
        /// Read the configuration of matrix monitors.
        /// Definitions from the master server are added to the list of existing monitors.
        /// </summary>
        /// <param name="proxy">ConfigurationInfo object to extend</param>
        /// <param name="serverConfig">XmlDocument with SS configuration</param>
        private static void ReadMatrixMonitors(ConfigurationInfo proxy, XmlDocument serverConfig)
        {
            List<MatrixMonitorInfo> matrixMonitorInfos = new List<MatrixMonitorInfo>();
            foreach (XmlNode xmlNode1 in serverConfig.SelectNodes("/methodresponse/engines/engine"))
            {
                XmlAttribute xmlAttribute1 = xmlNode1.Attributes["master"];
                // Only master engines contribute monitors. The check ignores case under the
                // current culture, so "Yes" and "YES" both qualify.
                if (xmlAttribute1 != null && xmlAttribute1.Value.ToString().Equals("yes", StringComparison.CurrentCultureIgnoreCase))
                {
                    foreach (XmlNode xmlNode2 in xmlNode1.SelectNodes("matrix/matrixmonitors/matrixmonitor"))
                    {
                        MatrixMonitorInfo matrixMonitorInfo = new MatrixMonitorInfo();
                        XmlAttribute xmlAttribute2 = xmlNode2.Attributes["guid"];
                        if (xmlAttribute2 != null)
                        {
                            try
                            {
                                // Malformed or out-of-range guid text skips just this monitor
                                // instead of failing the whole conversion.
                                matrixMonitorInfo.MatrixMonitorId = new Guid(xmlAttribute2.InnerText);
                            }
                            catch (FormatException)
                            {
                                continue;
                            }
                            catch (OverflowException)
                            {
                                continue;
                            }
                            XmlNode xmlNode3 = xmlNode2.SelectSingleNode("name");
                            // A monitor is kept only when it has a name child; a guid without a
                            // name is dropped.
                            if (xmlNode3 != null)
                            {
                                matrixMonitorInfo.DisplayName = xmlNode3.InnerText;
                                matrixMonitorInfos.Add(matrixMonitorInfo);
                            }
                        }
                    }
                }
            }
            if (proxy.MatrixMonitors != null)
            {
                matrixMonitorInfos.AddRange(proxy.MatrixMonitors);
            }
            proxy.MatrixMonitors = matrixMonitorInfos.ToArray();
        }

        /// <summary>
        /// generate camera groupsm for lack thereof
        /// </summary>
        /// <param name="proxy">ConfigurationInfo object to extend</param>
        /// <param name="serverConfig">XmlDocument with SS configuration</param>
        private static void GenerateCameraGroups(ConfigurationInfo proxy, XmlDocument serverConfig)
        {
            List<CameraGroupInfo> cameraGroupInfoList = new List<CameraGroupInfo>();
            // Builds one flat group per engine that lists every camera of that engine.
            foreach (XmlNode xmlNode in serverConfig.SelectNodes("/methodresponse/engines/engine"))
            {
                CameraGroupInfo cameraGroupInfo = new CameraGroupInfo();
                // The group id reuses the engine's guid, which is also the RecorderId that
                // ReadRecorders gives that engine. An engine without a guid child or a name
                // attribute throws NullReferenceException here.
                cameraGroupInfo.GroupId = new Guid(xmlNode["guid"].InnerText);
                cameraGroupInfo.Name = xmlNode.Attributes["name"].Value.ToString();
                cameraGroupInfo.Description = string.Empty;
                List<Guid> guidList = new List<Guid>();
                foreach (XmlNode xmlNode1 in xmlNode.SelectNodes("cameras/camera"))
                {
                    // Every camera is listed regardless of its user rights, unlike in the output,
                    // event and alert groups.
                    guidList.Add(new Guid(xmlNode1["guid"].InnerText));
                }
                // Camera groups have no nested groups.
                cameraGroupInfo.CameraGroups = new CameraGroupInfo[0];
                cameraGroupInfo.Cameras = guidList.ToArray();
                cameraGroupInfoList.Add(cameraGroupInfo);
            }
            if (proxy.CameraGroups != null)
            {
                cameraGroupInfoList.AddRange(proxy.CameraGroups);
            }
            proxy.CameraGroups = cameraGroupInfoList.ToArray();
        }

        /// <summary>
        /// generate output groups for lack thereof
        /// </summary>
        /// <param name="proxy">ConfigurationInfo object to extend</param>
        /// <param name="serverConfig">XmlDocument with SS configuration</param>
        private static void GenerateOutputGroups(ConfigurationInfo proxy, XmlDocument serverConfig)
        {
            List<OutputGroupInfo> outputGroupInfoList = new List<OutputGroupInfo>();
            // Builds two levels: one group per engine, containing one subgroup for each camera
            // whose user may use outputs.
            foreach (XmlNode xmlNode in serverConfig.SelectNodes("/methodresponse/engines/engine"))
            {
                OutputGroupInfo outputGroupInfo = new OutputGroupInfo();
                outputGroupInfo.GroupId = new Guid(xmlNode["guid"].InnerText);
                outputGroupInfo.Name = xmlNode.Attributes["name"].Value.ToString();
                outputGroupInfo.Description = string.Empty;
                List<OutputGroupInfo> outputGroupInfoList1 = new List<OutputGroupInfo>();
                foreach (XmlNode xmlNode1 in xmlNode.SelectNodes("cameras/camera"))
                {
                    OutputGroupInfo outputGroupInfo1 = new OutputGroupInfo();
                    // Each camera subgroup takes its id from the camera's guid child and its name
                    // from the cameraid attribute.
                    outputGroupInfo1.GroupId = new Guid(xmlNode1["guid"].InnerText);
                    outputGroupInfo1.Name = xmlNode1.Attributes["cameraid"].Value.ToString();
                    outputGroupInfo1.Description = string.Empty;
                    XmlNode xmlNode2 = xmlNode1.SelectSingleNode("userrights");
                    // Requires a userrights element with an outputs child. The test is exact and
                    // case-sensitive, so only "yes" admits the camera, whereas FillRecorderInfo
                    // accepts any case.
                    if (xmlNode2["outputs"].InnerText == "yes")
                    {
                        List<Guid> guidList = new List<Guid>();
                        foreach (XmlNode xmlNode3 in xmlNode1.SelectNodes("outputs/output"))
                        {
                            // Outputs with an empty guid attribute are skipped; an output with no
                            // guid attribute at all throws.
                            if (!(xmlNode3.Attributes["guid"].Value.ToString() == string.Empty))
                            {
                                guidList.Add(new Guid(xmlNode3.Attributes["guid"].Value.ToString()));
                            }
                        }
                        outputGroupInfo1.Outputs = guidList.ToArray();
                        outputGroupInfo1.OutputGroups = new OutputGroupInfo[0];
                        outputGroupInfoList1.Add(outputGroupInfo1);
                    }
                }
                outputGroupInfo.OutputGroups = outputGroupInfoList1.ToArray();
                // The engine level lists no outputs directly; every output is reached through a
                // camera subgroup.
                outputGroupInfo.Outputs = new Guid[0];
                outputGroupInfoList.Add(outputGroupInfo);
            }
            if (proxy.OutputGroups != null)
            {
                outputGroupInfoList.AddRange(proxy.OutputGroups);
            }
            proxy.OutputGroups = outputGroupInfoList.ToArray();
        }

        /// <summary>
        /// generate event type groups for lack thereof
        /// </summary>
        /// <param name="proxy">ConfigurationInfo object to extend</param>
        /// <param name="serverConfig">XmlDocument with SS configuration</param>
        private static void GenerateEventTypeGroups(ConfigurationInfo proxy, XmlDocument serverConfig)
        {
            List<EventTypeGroupInfo> eventTypeGroupInfoList1 = new List<EventTypeGroupInfo>();
            // Builds one group per engine. Camera subgroups hold each camera's manual events, and
            // the engine's own global manual events go on the engine level.
            foreach (XmlNode xmlNode in serverConfig.SelectNodes("/methodresponse/engines/engine"))
            {
                EventTypeGroupInfo eventTypeGroupInfo = new EventTypeGroupInfo();
                eventTypeGroupInfo.GroupId = new Guid(xmlNode["guid"].InnerText);
                eventTypeGroupInfo.Name = xmlNode.Attributes["name"].Value.ToString();
                eventTypeGroupInfo.Description = string.Empty;
                List<EventTypeGroupInfo> eventTypeGroupInfoList2 = new List<EventTypeGroupInfo>();
                foreach (XmlNode xmlNode1 in xmlNode.SelectNodes("cameras/camera"))
                {
                    EventTypeGroupInfo eventTypeGroupInfo1 = new EventTypeGroupInfo();
                    eventTypeGroupInfo1.GroupId = new Guid(xmlNode1["guid"].InnerText);
                    eventTypeGroupInfo1.Name = xmlNode1.Attributes["cameraid"].Value.ToString();
                    eventTypeGroupInfo1.Description = string.Empty;
                    XmlNode xmlNode2 = xmlNode1.SelectSingleNode("userrights");
                    // Like the output groups, this needs userrights/events and accepts only
                    // lower-case "yes".
                    if (xmlNode2["events"].InnerText == "yes")
                    {
                        List<Guid> guidList = new List<Guid>();
                        foreach (XmlNode xmlNode3 in xmlNode1.SelectNodes("events/event"))
                        {
                            // Only manual events with a non-empty guid join the camera subgroup,
                            // and the type test ignores case. A camera whose rights allow events
                            // but which has no manual events still gets an empty subgroup.
                            if (xmlNode3.Attributes["type"].Value.Equals("manual", StringComparison.InvariantCultureIgnoreCase) && !xmlNode3.Attributes["guid"].Value.Equals(string.Empty, StringComparison.InvariantCultureIgnoreCase))
                            {
                                guidList.Add(new Guid(xmlNode3.Attributes["guid"].Value.ToString()));
                            }
                        }
                        eventTypeGroupInfo1.EventTypes = guidList.ToArray();
                        eventTypeGroupInfo1.EventTypeGroups = new EventTypeGroupInfo[0];
                        eventTypeGroupInfoList2.Add(eventTypeGroupInfo1);
                    }
                }
                eventTypeGroupInfo.EventTypeGroups = eventTypeGroupInfoList2.ToArray();
                List<Guid> guidList1 = new List<Guid>();
                // Global events attach straight to the engine group under the same rule: type
                // manual and a non-empty guid.
                foreach (XmlNode xmlNode1 in xmlNode.SelectNodes("globalevents/event"))
                {
                    if (xmlNode1.Attributes["type"].Value.Equals("manual", StringComparison.InvariantCultureIgnoreCase) && !(xmlNode1.Attributes["guid"].Value.ToString() == string.Empty))
                    {
                        guidList1.Add(new Guid(xmlNode1.Attributes["guid"].Value.ToString()));
                    }
                }
                eventTypeGroupInfo.EventTypes = guidList1.ToArray();
                eventTypeGroupInfoList1.Add(eventTypeGroupInfo);
            }
            if (proxy.EventTypeGroups != null)
            {
                eventTypeGroupInfoList1.AddRange(proxy.EventTypeGroups);
            }
            proxy.EventTypeGroups = eventTypeGroupInfoList1.ToArray();
        }

        /// <summary>
        /// generate alert type groups for lack thereof
        /// </summary>
        /// <param name="proxy">ConfigurationInfo object to extend</param>
        /// <param name="serverConfig">XmlDocument with SS configuration</param>
        private static void GenerateAlertTypeGroups(ConfigurationInfo proxy, XmlDocument serverConfig)
        {
            List<AlertTypeGroupInfo> alertTypeGroupInfoList1 = new List<AlertTypeGroupInfo>();
            // For each engine, global events are first split into groups by parent, and then one
            // subgroup is added per camera with event rights. Unlike the event-type groups, events
            // of every type count here.
            foreach (XmlNode xmlNode in serverConfig.SelectNodes("/methodresponse/engines/engine"))
            {
                AlertTypeGroupInfo alertTypeGroupInfo = new AlertTypeGroupInfo();
                alertTypeGroupInfo.GroupId = new Guid(xmlNode["guid"].InnerText);
                alertTypeGroupInfo.Name = xmlNode.Attributes["name"].Value.ToString();
                alertTypeGroupInfo.Description = string.Empty;
                List<Guid> guidList1 = new List<Guid>();
                List<AlertTypeGroupInfo> alertTypeGroupInfoList2 = new List<AlertTypeGroupInfo>();
                // These hold the parent group being filled and its guid list; both are null when
                // no parent group is open.
                AlertTypeGroupInfo alertTypeGroupInfo1 = (AlertTypeGroupInfo)null;
                List<Guid> guidList2 = (List<Guid>)null;
                foreach (XmlNode xmlNode1 in xmlNode.SelectNodes("globalevents/event"))
                {
                    // Events with an empty guid are skipped before the parent check, so they join
                    // neither a parent group nor the engine level.
                    if (!(xmlNode1.Attributes["guid"].Value.ToString() == string.Empty))
                    {
                        XmlAttribute xmlAttribute1 = xmlNode1.Attributes["parent"];
                        XmlAttribute xmlAttribute2 = xmlNode1.Attributes["parentguid"];
                        // An event is grouped only when it has both parent and parentguid. With
                        // either one missing, it goes straight onto the engine group's own list.
                        if (xmlAttribute1 != null && xmlAttribute2 != null)
                        {
                            // A change of parent name closes the open group, so grouping follows
                            // runs of consecutive events. Parents A, A, B, A give three subgroups
                            // A(2), B(1), A(1), and both A groups take the parentguid of their own
                            // first event. CompareTo compares the names under the current culture.
                            if (alertTypeGroupInfo1 != null && alertTypeGroupInfo1.Name.CompareTo(xmlAttribute1.Value.ToString()) != 0)
                            {
                                alertTypeGroupInfo1.AlertTypes = guidList2.ToArray();
                                alertTypeGroupInfo1.AlertTypeGroups = new AlertTypeGroupInfo[0];
                                alertTypeGroupInfoList2.Add(alertTypeGroupInfo1);
                                alertTypeGroupInfo1 = (AlertTypeGroupInfo)null;
                                guidList2 = (List<Guid>)null;
                            }
                            // The id and name of a group come from the first event of its run.
                            // Later events in the run are added even if their parentguid differs.
                            if (alertTypeGroupInfo1 == null)
                            {
                                alertTypeGroupInfo1 = new AlertTypeGroupInfo();
                                alertTypeGroupInfo1.GroupId = new Guid(xmlAttribute2.Value.ToString());
                                alertTypeGroupInfo1.Name = xmlAttribute1.Value.ToString();
                                alertTypeGroupInfo1.Description = string.Empty;
                                guidList2 = new List<Guid>();
                            }
                            guidList2.Add(new Guid(xmlNode1.Attributes["guid"].Value.ToString()));
                        }
                        else
                        {
                            guidList1.Add(new Guid(xmlNode1.Attributes["guid"].Value.ToString()));
                        }
                    }
                }
                // Closes the last open run, since a parent change never comes after the final
                // event.
                if (alertTypeGroupInfo1 != null)
                {
                    alertTypeGroupInfo1.AlertTypes = guidList2.ToArray();
                    alertTypeGroupInfo1.AlertTypeGroups = new AlertTypeGroupInfo[0];
                    alertTypeGroupInfoList2.Add(alertTypeGroupInfo1);
                }
                alertTypeGroupInfo.AlertTypes = guidList1.ToArray();
                // Camera subgroups follow the parent groups in the same AlertTypeGroups array.
                foreach (XmlNode xmlNode1 in xmlNode.SelectNodes("cameras/camera"))
                {
                    AlertTypeGroupInfo alertTypeGroupInfo2 = new AlertTypeGroupInfo();
                    alertTypeGroupInfo2.GroupId = new Guid(xmlNode1["guid"].InnerText);
                    alertTypeGroupInfo2.Name = xmlNode1.Attributes["cameraid"].Value.ToString();
                    alertTypeGroupInfo2.Description = string.Empty;
                    XmlNode xmlNode2 = xmlNode1.SelectSingleNode("userrights");
                    // Same lower-case "yes" test on userrights/events as the other group builders;
                    // missing elements throw.
                    if (xmlNode2["events"].InnerText == "yes")
                    {
                        List<Guid> guidList3 = new List<Guid>();
                        foreach (XmlNode xmlNode3 in xmlNode1.SelectNodes("events/event"))
                        {
                            // Any event with a non-empty guid counts here, manual or not, so the
                            // camera's subgroup lists all its events.
                            if (!(xmlNode3.Attributes["guid"].Value.ToString() == string.Empty))
                            {
                                guidList3.Add(new Guid(xmlNode3.Attributes["guid"].Value.ToString()));
                            }
                        }
                        alertTypeGroupInfo2.AlertTypes = guidList3.ToArray();
                        alertTypeGroupInfo2.AlertTypeGroups = new AlertTypeGroupInfo[0];
                        alertTypeGroupInfoList2.Add(alertTypeGroupInfo2);
                    }
                }
                alertTypeGroupInfo.AlertTypeGroups = alertTypeGroupInfoList2.ToArray();
                alertTypeGroupInfoList1.Add(alertTypeGroupInfo);
            }
            if (proxy.AlertTypeGroups != null)
            {
                alertTypeGroupInfoList1.AddRange(proxy.AlertTypeGroups);
            }
            proxy.AlertTypeGroups = alertTypeGroupInfoList1.ToArray();
        }

        /// <summary>
        /// Convert the system setup information from the image server to the proxy format
        /// </summary>
        /// <param name="proxy">ConfigurationInfo object to extend</param>
        /// <param name="serverConfig">XmlDocument with SS configuration</param>
        private static void ReadSystemConfiguration(ConfigurationInfo proxy, XmlDocument serverConfig)
        {
            // A methodresponse root is required; without it, xmlNode is null and the indexer below
            // throws.
            XmlNode xmlNode = serverConfig.SelectSingleNode("/methodresponse");
            int num = 0;
            // A missing failovercheckinterval gives 0. A present value is parsed as an
            // invariant-culture integer, so "30" becomes 30 and non-numeric text throws
            // FormatException.
            if (xmlNode["failovercheckinterval"] != null)
            {
                num = Convert.ToInt32(xmlNode["failovercheckinterval"].InnerText, CultureInfo.InvariantCulture);
            }
            // This always overwrites the property, so with several documents the last one's
            // interval wins.
            proxy.FailoverCheckInterval = num;
        }

        /// <summary>
        /// Extract information about application security from the Xml and put it in the proxy format object
        /// </summary>
        /// <param name="proxy">ConfigurationInfo object to extend</param>
        /// <param name="serverConfig">XmlDocument with SS configuration</param>
        private static void ReadApplicationSecurity(ConfigurationInfo proxy, XmlDocument serverConfig)
        {
            // Each flag starts as granted and is cleared by any engine whose matching right
            // element exists with text other than exactly "yes". Missing elements leave the flag
            // alone. For example, engines with viewlive "yes" and "no" give false, and a document
            // with no engines gives all three true.
            bool flag1 = true;
            bool flag2 = true;
            bool flag3 = true;
            foreach (XmlNode xmlNode in serverConfig.SelectNodes("/methodresponse/engines/engine"))
            {
                XmlNode xmlNode1 = xmlNode.SelectSingleNode("userrights/viewlive");
                if (xmlNode1 != null && xmlNode1.InnerText != "yes")
                    flag1 = false;
                XmlNode xmlNode2 = xmlNode.SelectSingleNode("userrights/viewbrowse");
                if (xmlNode2 != null && xmlNode2.InnerText != "yes")
                    flag2 = false;
                XmlNode xmlNode3 = xmlNode.SelectSingleNode("userrights/viewsetup");
                if (xmlNode3 != null && xmlNode3.InnerText != "yes")
                    flag3 = false;
            }
            // When access was already set, the rights computed above are discarded and the
            // existing object is left unchanged.
            if (proxy.ApplicationAccess != null)
                return;
            proxy.ApplicationAccess = new ApplicationSecurityInfo();
            proxy.ApplicationAccess.SmartClientSecurity = new SmartClientSecurityInfo();
            proxy.ApplicationAccess.SmartClientSecurity.SmartClientLive = flag1;
            proxy.ApplicationAccess.SmartClientSecurity.SmartClientBrowse = flag2;
            proxy.ApplicationAccess.SmartClientSecurity.SmartClientSetup = flag3;
        }

        /// <summary>
        /// Convert licensing information from the image server to the proxy format
        /// </summary>
        /// <param name="proxy">ConfigurationInfo object to extend</param>
        /// <param name="serverConfig">XmlDocument with SS configuration</param>
        private static void ReadLicenses(ConfigurationInfo proxy, XmlDocument serverConfig)
        {
            List<LicenseInfo> licenseInfoList = new List<LicenseInfo>();
            // The * lets pluginconfigurations sit under any child of the root. SelectSingleNode
            // takes only the first match in document order, so a second block is ignored.
            XmlNode xmlNode = serverConfig.SelectSingleNode("/methodresponse/*/pluginconfigurations");
            if (xmlNode != null)
            {
                XmlDocument xmlDocument = new XmlDocument();
                // The node is copied into its own document so the absolute path below starts at
                // pluginconfigurations.
                xmlDocument.LoadXml(xmlNode.OuterXml);
                foreach (XmlNode xmlNode1 in xmlDocument.SelectNodes("/pluginconfigurations/pluginconfiguration"))
                {
                    LicenseInfo licenseInfo = new LicenseInfo();
                    // Every pluginconfiguration needs an id attribute holding a guid; a missing
                    // attribute or malformed text throws.
                    licenseInfo.LicenseId = new Guid(xmlNode1.Attributes["id"].Value.ToString());
                    // Data keeps the element's full outer XML, including its attributes and
                    // children.
                    licenseInfo.Data = xmlNode1.OuterXml;
                    licenseInfoList.Add(licenseInfo);
                }
                // Existing licenses are merged only in this branch. When the document has no
                // pluginconfigurations, Licenses becomes an empty array and earlier entries are
                // not kept.
                if (proxy.Licenses != null)
                {
                    licenseInfoList.AddRange(proxy.Licenses);
                }
            }
            proxy.Licenses = licenseInfoList.ToArray();
        }

        /// <summary>
        /// Convert event type information from the image server to the proxy format
        /// </summary>
        /// <param name="proxy">ConfigurationInfo object to extend</param>
        /// <param name="serverConfig">XmlDocument with SS configuration</param>
        private static void ReadEventTypes(ConfigurationInfo proxy, XmlDocument serverConfig)
        {
            List<EventTypeInfo> eventTypeInfoList = new List<EventTypeInfo>();
            // Event types come from two places: each camera's events, when the user has event
            // rights, and each engine's global events.
            foreach (XmlNode xmlNode in serverConfig.SelectNodes("/methodresponse/engines/engine"))
            {
                foreach (XmlNode xmlNode1 in xmlNode.SelectNodes("cameras/camera"))
                {
                    XmlNode xmlNode2 = xmlNode1.SelectSingleNode("userrights");
                    // A camera's events count only when userrights/events is exactly "yes"; a
                    // missing userrights element or events child throws.
                    if (xmlNode2["events"].InnerText == "yes")
                    {
                        foreach (XmlNode xmlNode3 in xmlNode1.SelectNodes("events/event"))
                        {
                            // Only manual events with a non-empty guid become event types; the
                            // type test ignores case.
                            if (xmlNode3.Attributes["type"].Value.Equals("manual", StringComparison.InvariantCultureIgnoreCase) && !(xmlNode3.Attributes["guid"].Value.ToString() == string.Empty))
                            {
                                Guid guid = new Guid(xmlNode3.Attributes["guid"].Value.ToString());
                                bool flag = false;
                                // A linear scan removes duplicates among camera events by guid. An
                                // event shared by two cameras appears once, named from the first
                                // camera listed.
                                foreach (EventTypeInfo eventTypeInfo in eventTypeInfoList)
                                {
                                    if (eventTypeInfo.EventTypeId == guid)
                                    {
                                        flag = true;
                                        break;
                                    }
                                }
                                if (!flag)
                                {
                                    EventTypeInfo eventTypeInfo = new EventTypeInfo();
                                    eventTypeInfo.EventTypeId = guid;
                                    eventTypeInfo.Name = xmlNode3.InnerText;
                                    eventTypeInfoList.Add(eventTypeInfo);
                                }
                            }
                        }
                    }
                }
                // Global manual events are appended without the duplicate check and get an empty
                // Description, which camera events do not set.
                foreach (XmlNode xmlNode1 in xmlNode.SelectNodes("globalevents/event"))
                {
                    if (xmlNode1.Attributes["type"].Value.Equals("manual", StringComparison.InvariantCultureIgnoreCase) && !(xmlNode1.Attributes["guid"].Value.ToString() == string.Empty))
                    {
                        EventTypeInfo eventTypeInfo = new EventTypeInfo();
                        eventTypeInfo.EventTypeId = new Guid(xmlNode1.Attributes["guid"].Value.ToString());
                        eventTypeInfo.Name = xmlNode1.InnerText;
                        eventTypeInfo.Description = string.Empty;
                        eventTypeInfoList.Add(eventTypeInfo);
                    }
                }
            }
            if (proxy.EventTypes != null)
            {
                eventTypeInfoList.AddRange(proxy.EventTypes);
            }
            proxy.EventTypes = eventTypeInfoList.ToArray();
        }

        /// <summary>
        /// Convert alert type information from the image server to the proxy format
        /// </summary>
        /// <param name="proxy">ConfigurationInfo object to extend</param>
        /// <param name="serverConfig">XmlDocument with SS configuration</param>
        private static void ReadAlertTypes(ConfigurationInfo proxy, XmlDocument serverConfig)
        {
            List<AlertTypeInfo> alertTypeInfoList = new List<AlertTypeInfo>();
            // Uses the same walk as ReadEventTypes but takes events of every type and does no
            // duplicate check. An event listed under two cameras yields two AlertTypeInfo entries
            // with the same id.
            foreach (XmlNode xmlNode in serverConfig.SelectNodes("/methodresponse/engines/engine"))
            {
                foreach (XmlNode xmlNode1 in xmlNode.SelectNodes("cameras/camera"))
                {
                    XmlNode xmlNode2 = xmlNode1.SelectSingleNode("userrights");
                    if (xmlNode2["events"].InnerText == "yes")
                    {
                        foreach (XmlNode xmlNode3 in xmlNode1.SelectNodes("events/event"))
                        {
                            if (!(xmlNode3.Attributes["guid"].Value.ToString() == string.Empty))
                            {
                                AlertTypeInfo alertTypeInfo = new AlertTypeInfo();
                                alertTypeInfo.AlertTypeId = new Guid(xmlNode3.Attributes["guid"].Value.ToString());
                                alertTypeInfo.Name = xmlNode3.InnerText;
                                alertTypeInfoList.Add(alertTypeInfo);
                            }
                        }
                    }
                }
                foreach (XmlNode xmlNode1 in xmlNode.SelectNodes("globalevents/event"))
                {
                    // Global events with an empty guid are skipped; one with no guid attribute
                    // throws.
                    if (xmlNode1.Attributes["guid"].Value.ToString() == string.Empty)
                        continue;
                    AlertTypeInfo alertTypeInfo = new AlertTypeInfo();
                    alertTypeInfo.AlertTypeId = new Guid(xmlNode1.Attributes["guid"].Value.ToString());
                    alertTypeInfo.Name = xmlNode1.InnerText;
                    alertTypeInfo.Description = string.Empty;
                    alertTypeInfoList.Add(alertTypeInfo);
                }
            }
            if (proxy.AlertTypes != null)
            {
                alertTypeInfoList.AddRange(proxy.AlertTypes);
            }
            proxy.AlertTypes = alertTypeInfoList.ToArray();
        }

        /// <summary>
        /// Read complete recorder information from the image server in the proxy format.
        /// Read all audio, video etc information and device security as well.
        /// </summary>
        /// <param name="proxy">ConfigurationInfo object to extend</param>
        /// <param name="serverConfig">XmlDocument with SS configuration</param>
        private static void ReadRecorders(ConfigurationInfo proxy, XmlDocument serverConfig)
        {
            // Keeps the master engine's recorder so it can be moved to the front after the loop.
            RecorderInfo recorderInfo1 = (RecorderInfo)null;
            List<RecorderInfo> recorderInfoList = new List<RecorderInfo>();
            foreach (XmlNode xmlNode1 in serverConfig.SelectNodes("/methodresponse/engines/engine"))
            {
                RecorderInfo recorderInfo2 = new RecorderInfo();
                recorderInfo2.RecorderId = new Guid(xmlNode1["guid"].InnerText);
                recorderInfo2.Name = xmlNode1.Attributes["name"].Value.ToString();
                // The guid, hostname and port children and the name attribute are required; a
                // missing one throws.
                recorderInfo2.HostName = xmlNode1["hostname"].InnerText;
                XmlAttribute xmlAttribute = xmlNode1.Attributes["master"];
                // If several engines are flagged as master, the last one in document order wins.
                if (xmlAttribute != null && xmlAttribute.InnerText.Equals("yes", StringComparison.InvariantCultureIgnoreCase))
                {
                    recorderInfo1 = recorderInfo2;
                }
                // The port is parsed as an invariant-culture integer, so text that is not a whole
                // number throws FormatException.
                int port = Convert.ToInt32(xmlNode1["port"].InnerText, CultureInfo.InvariantCulture);
                recorderInfo2.WebServerUri = new UriBuilder("http", recorderInfo2.HostName, port).Uri.AbsoluteUri;
                recorderInfo2.DefaultRecordingTimeSeconds = 0;
                XmlNode xmlNode2 = xmlNode1["defaultrecordingtimeseconds"];
                if (xmlNode2 != null)
                {
                    // A missing defaultrecordingtimeseconds keeps the 0 set above; a present value
                    // is parsed as an invariant-culture integer.
                    recorderInfo2.DefaultRecordingTimeSeconds = Convert.ToInt32(xmlNode2.InnerText, CultureInfo.InvariantCulture);
                }
                XmlAttribute xmlAttribute1 = xmlNode1.Attributes["xmlencoding"];
                if (xmlAttribute1 != null)
                {
                    recorderInfo2.XmlEncoding = xmlAttribute1.InnerText;
                }
                else
                {
                    // A missing xmlencoding attribute gives an empty string, never null.
                    recorderInfo2.XmlEncoding = "";
                }
                XmlAttribute xmlAttribute2 = xmlNode1.Attributes["lastmodified"];
                if (xmlAttribute2 != null)
                {
                    // DateTime.Parse uses the current culture's date format. A missing attribute
                    // gives DateTime.MaxValue.
                    recorderInfo2.LastModified = DateTime.Parse(xmlAttribute2.InnerText);
                }
                else
                {
                    recorderInfo2.LastModified = DateTime.MaxValue;
                }

                // Devices are read from the same engine node and tagged with this recorder's id.
                FillRecorderInfo(recorderInfo2, xmlNode1);
                recorderInfoList.Add(recorderInfo2);
            }
            // The master recorder is moved to index 0, ahead of the other recorders from this
            // document. Recorders already on proxy still follow all of them.
            if (recorderInfo1 != null)
            {
                recorderInfoList.Remove(recorderInfo1);
                recorderInfoList.Insert(0, recorderInfo1);
            }
            if (proxy.Recorders != null)
            {
                recorderInfoList.AddRange(proxy.Recorders);
            }
            proxy.Recorders = recorderInfoList.ToArray();
        }

        /// <summary>
        /// Read devices etc from the image server into the proxy format
        /// </summary>
        /// <param name="recorderInfo">RecorderInfo object to populate</param>
        /// <param name="engineNode">Part of the image server configuration to read</param>
        private static void FillRecorderInfo(RecorderInfo recorderInfo, XmlNode engineNode)
        {
            List<CameraInfo> cameraInfoList = new List<CameraInfo>();
            List<OutputInfo> outputInfoList = new List<OutputInfo>();
            List<InputInfo> inputInfoList = new List<InputInfo>();
            List<MicrophoneInfo> microphoneInfoList = new List<MicrophoneInfo>();
            List<SpeakerInfo> speakerInfoList = new List<SpeakerInfo>();
            // Microphones come from audiodevices/audiodevice, and each needs guid and displayname
            // children.
            foreach (XmlNode xmlNode in engineNode.SelectNodes("audiodevices/audiodevice"))
            {
                MicrophoneInfo microphoneInfo = new MicrophoneInfo();
                microphoneInfo.DeviceId = new Guid(xmlNode["guid"].InnerText);
                microphoneInfo.RecorderId = recorderInfo.RecorderId;
                microphoneInfo.Name = xmlNode["displayname"].InnerText;
                microphoneInfo.MulticastEnabled = false;
                // multicast is an attribute on the device element. Only "yes", in any case,
                // enables it, and a missing attribute means off.
                XmlNode xmlNode1 = xmlNode.Attributes["multicast"];
                if (xmlNode1 != null && xmlNode1.InnerText.Equals("yes", StringComparison.InvariantCultureIgnoreCase))
                {
                    microphoneInfo.MulticastEnabled = true;
                }
                FillAudioSecurity(microphoneInfo, xmlNode);
                microphoneInfoList.Add(microphoneInfo);
            }
            // Speakers follow the same pattern as microphones, but their rights are read by the
            // more tolerant FillSpeakerSecurity.
            foreach (XmlNode xmlNode in engineNode.SelectNodes("speakerdevices/speakerdevice"))
            {
                SpeakerInfo speakerInfo = new SpeakerInfo();
                speakerInfo.DeviceId = new Guid(xmlNode["guid"].InnerText);
                speakerInfo.RecorderId = recorderInfo.RecorderId;
                speakerInfo.Name = xmlNode["displayname"].InnerText;
                speakerInfo.MulticastEnabled = false;
                XmlNode xmlNode1 = xmlNode.Attributes["multicast"];
                if (xmlNode1 != null && xmlNode1.InnerText.Equals("yes", StringComparison.InvariantCultureIgnoreCase))
                {
                    speakerInfo.MulticastEnabled = true;
                }
                FillSpeakerSecurity(speakerInfo, xmlNode);
                speakerInfoList.Add(speakerInfo);
            }
            foreach (XmlNode xmlNode in engineNode.SelectNodes("cameras/camera"))
            {
                CameraInfo cameraInfo = new CameraInfo();
                cameraInfo.DeviceId = new Guid(xmlNode["guid"].InnerText);
                cameraInfo.RecorderId = recorderInfo.RecorderId;
                // A camera's name comes from its cameraid attribute, not from a displayname
                // element as for audio devices.
                cameraInfo.Name = xmlNode.Attributes["cameraid"].Value.ToString();
                XmlNode xmlNode1 = xmlNode.SelectSingleNode("maxfps");
                if (xmlNode1 != null)
                {
                    // double.Parse uses the current culture's number format, while the ipix values
                    // below are parsed with invariant formatting.
                    cameraInfo.MaxFPS = double.Parse(xmlNode1.InnerText);
                }
                else
                {
                    // A missing maxfps defaults to 30 frames per second.
                    cameraInfo.MaxFPS = 30d;
                }
                XmlNode xmlNode2 = xmlNode.SelectSingleNode("shortcut");
                if (xmlNode2 != null)
                {
                    cameraInfo.Shortcut = xmlNode2.InnerText;
                }
                cameraInfo.Description = string.Empty;
                cameraInfo.MulticastEnabled = false;
                XmlNode xmlNode3 = xmlNode.Attributes["multicast"];
                if (xmlNode3 != null && xmlNode3.InnerText.Equals("yes", StringComparison.InvariantCultureIgnoreCase))
                {
                    cameraInfo.MulticastEnabled = true;
                }
                // The order of these calls matters. FillCapabilities replaces PtzSettings, and
                // FillPresetInfo then stores presets on it and reads IpixSettings.IpixEnabled,
                // which FillIpixInfo creates. Calling FillPresetInfo earlier would lose the
                // presets or hit a null IpixSettings.
                FillCameraSecurity(cameraInfo, xmlNode);
                FillCapabilities(cameraInfo, xmlNode);
                FillIpixInfo(cameraInfo, xmlNode);
                FillPresetInfo(cameraInfo, xmlNode);
                cameraInfoList.Add(cameraInfo);
                // Outputs are collected through cameras: each camera whose outputs right is "yes",
                // in any case, contributes its output elements. A missing userrights element or
                // outputs child throws.
                XmlNode xmlNode4 = xmlNode.SelectSingleNode("userrights");
                if (xmlNode4["outputs"].InnerText.Equals("yes", StringComparison.InvariantCultureIgnoreCase))
                {
                    foreach (XmlNode xmlNode5 in xmlNode.SelectNodes("outputs/output"))
                    {
                        if (!(xmlNode5.Attributes["guid"].Value.ToString() == string.Empty))
                        {
                            Guid guid = new Guid(xmlNode5.Attributes["guid"].Value.ToString());
                            bool flag = false;
                            // An output shared by several cameras is added once per recorder and
                            // keeps its name from the first camera that lists it.
                            foreach (OutputInfo outputInfo in outputInfoList)
                            {
                                if (outputInfo.DeviceId == guid)
                                {
                                    flag = true;
                                    break;
                                }
                            }
                            if (!flag)
                            {
                                OutputInfo outputInfo = new OutputInfo();
                                outputInfo.OutputSecurity = new OutputSecurityInfo();
                                // Every output found this way gets the Activate right.
                                outputInfo.OutputSecurity.Activate = true;
                                outputInfo.DeviceId = guid;
                                outputInfo.RecorderId = recorderInfo.RecorderId;
                                outputInfo.Name = xmlNode5.InnerText;
                                outputInfoList.Add(outputInfo);
                            }
                        }
                    }
                }
            }
            recorderInfo.Cameras = cameraInfoList.ToArray();
            recorderInfo.Outputs = outputInfoList.ToArray();
            // Inputs is always an empty array, because nothing in the engine node is read into it.
            recorderInfo.Inputs = inputInfoList.ToArray();
            recorderInfo.Microphones = microphoneInfoList.ToArray();
            recorderInfo.Speakers = speakerInfoList.ToArray();
        }

        /// <summary>
        /// Read security for microphone from the image server
        /// </summary>
        /// <param name="microphoneInfo"></param>
        /// <param name="audioNode"></param>
        private static void FillAudioSecurity(MicrophoneInfo microphoneInfo, XmlNode audioNode)
        {
            // userrights with live and browse children is required, and a missing one throws. A
            // right is granted only for "yes", in any case.
            XmlNode xmlNode = audioNode.SelectSingleNode("userrights");
            microphoneInfo.MicrophoneSecurity = new MicrophoneSecurityInfo();
            microphoneInfo.MicrophoneSecurity.Live = xmlNode["live"].InnerText.Equals("yes", StringComparison.InvariantCultureIgnoreCase);
            microphoneInfo.MicrophoneSecurity.Browse = xmlNode["browse"].InnerText.Equals("yes", StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Read security for speaker from the image server
        /// </summary>
        /// <param name="speakerInfo"></param>
        /// <param name="audioNode"></param>
        private static void FillSpeakerSecurity(SpeakerInfo speakerInfo, XmlNode audioNode)
        {
            // Unlike microphones, each speaker right is optional; a missing element leaves the
            // value the new SpeakerSecurityInfo starts with. The userrights element itself is
            // still required.
            XmlNode xmlNode = audioNode.SelectSingleNode("userrights");
            speakerInfo.SpeakerSecurity = new SpeakerSecurityInfo();
            if (xmlNode["live"] != null)
            {
                speakerInfo.SpeakerSecurity.Live = xmlNode["live"].InnerText.Equals("yes", StringComparison.InvariantCultureIgnoreCase);
            }
            if (xmlNode["browse"] != null)
            {
                speakerInfo.SpeakerSecurity.Browse = xmlNode["browse"].InnerText.Equals("yes", StringComparison.InvariantCultureIgnoreCase);
            }
            if (xmlNode["speak"] != null)
            {
                speakerInfo.SpeakerSecurity.Speak = xmlNode["speak"].InnerText.Equals("yes", StringComparison.InvariantCultureIgnoreCase);
            }
        }

        /// <summary>
        /// Read security for camera from the image server
        /// </summary>
        /// <param name="cameraInfo"></param>
        /// <param name="cameraNode"></param>
        private static void FillCameraSecurity(CameraInfo cameraInfo, XmlNode cameraNode)
        {
            // The live, browse, aviexport, jpegexport, smartsearch, sequences, ptz and presets
            // rights are required, and a missing one throws. Each is granted only for "yes", in
            // any case.
            XmlNode xmlNode = cameraNode.SelectSingleNode("userrights");
            cameraInfo.CameraSecurity = new CameraSecurityInfo();
            cameraInfo.CameraSecurity.Live = xmlNode["live"].InnerText.Equals("yes", StringComparison.InvariantCultureIgnoreCase);
            cameraInfo.CameraSecurity.Browse = xmlNode["browse"].InnerText.Equals("yes", StringComparison.InvariantCultureIgnoreCase);
            cameraInfo.CameraSecurity.ExportAvi = xmlNode["aviexport"].InnerText.Equals("yes", StringComparison.InvariantCultureIgnoreCase);
            cameraInfo.CameraSecurity.ExportJpeg = xmlNode["jpegexport"].InnerText.Equals("yes", StringComparison.InvariantCultureIgnoreCase);
            cameraInfo.CameraSecurity.ExportDatabase = (xmlNode["databaseexport"] == null || xmlNode["databaseexport"].InnerText.Equals("yes", StringComparison.InvariantCultureIgnoreCase));   // Always true in old systems
            cameraInfo.CameraSecurity.SmartSearch = xmlNode["smartsearch"].InnerText.Equals("yes", StringComparison.InvariantCultureIgnoreCase);
            cameraInfo.CameraSecurity.GetSequences = xmlNode["sequences"].InnerText.Equals("yes", StringComparison.InvariantCultureIgnoreCase);
            // startrecording is optional, and a camera without it is denied starting recording.
            cameraInfo.CameraSecurity.StartRecording = false;
            XmlElement startRecording = xmlNode["startrecording"];
            if (startRecording != null)
            {
                cameraInfo.CameraSecurity.StartRecording = startRecording.InnerText.Equals("yes", StringComparison.InvariantCultureIgnoreCase);
            }
            cameraInfo.CameraSecurity.PtzSecurity = new PtzSecurityInfo();
            // Manual PTZ and preset control come from the ptz and presets children of userrights.
            // These are separate from the camera's own ptz and presets elements, which
            // FillCapabilities and FillPresetInfo read.
            cameraInfo.CameraSecurity.PtzSecurity.ManualControl = xmlNode["ptz"].InnerText.Equals("yes", StringComparison.InvariantCultureIgnoreCase);
            cameraInfo.CameraSecurity.PtzSecurity.PresetControl = xmlNode["presets"].InnerText.Equals("yes", StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Read capability information from the image server
        /// </summary>
        /// <param name="cameraInfo"></param>
        /// <param name="cameraNode"></param>
        private static void FillCapabilities(CameraInfo cameraInfo, XmlNode cameraNode)
        {
            // PtzSettings is always replaced, so anything set on it before this call is lost.
            cameraInfo.PtzSettings = new PtzInfo();
            // Joystick support, read once, makes every axis below speed-capable as well.
            bool speedSupport = false;
            List<CapabilityInfo> capabilityInfoList = new List<CapabilityInfo>();
            // All PTZ data is optional. A camera without a ptz element ends up with PtzEnabled not
            // set here and an empty capability array.
            if (cameraNode["ptz"] != null)
            {
                XmlElement xmlElement1 = cameraNode["ptz"]["ptzjoystick"];
                if (xmlElement1 != null)
                {
                    speedSupport = xmlElement1.InnerText.Equals("yes", StringComparison.InvariantCultureIgnoreCase);
                }
                XmlElement xmlElement2 = cameraNode["ptz"]["ptzrectangle"];
                if (xmlElement2 != null)
                {
                    cameraInfo.PtzSettings.IsPtzCenterAndZoomToRectangleSupported = xmlElement2.InnerText.Equals("yes", StringComparison.InvariantCultureIgnoreCase);
                }
                XmlElement xmlElement3 = cameraNode["ptz"]["ptzcenter"];
                if (xmlElement3 != null)
                {
                    cameraInfo.PtzSettings.IsCenterOnPositionInViewSupported = xmlElement3.InnerText.Equals("yes", StringComparison.InvariantCultureIgnoreCase);
                }
                XmlElement pan = cameraNode["ptz"]["pan"];
                // An axis whose text is "none", in any case, is left out; any other text goes to
                // ReadSupportTypes.
                if (pan != null && !pan.InnerText.Equals("none", StringComparison.InvariantCultureIgnoreCase))
                {
                    CapabilityInfo capabilityInfo = new CapabilityInfo();
                    capabilityInfo.Name = "pan";
                    ReadSupportTypes(capabilityInfo, pan.InnerText, speedSupport);
                    capabilityInfoList.Add(capabilityInfo);
                }
                XmlElement tilt = cameraNode["ptz"]["tilt"];
                if (tilt != null && !tilt.InnerText.Equals("none", StringComparison.InvariantCultureIgnoreCase))
                {
                    CapabilityInfo capabilityInfo = new CapabilityInfo();
                    capabilityInfo.Name = "tilt";
                    ReadSupportTypes(capabilityInfo, tilt.InnerText, speedSupport);
                    capabilityInfoList.Add(capabilityInfo);
                }
                XmlElement zoom = cameraNode["ptz"]["zoom"];
                if (zoom != null && !zoom.InnerText.Equals("none", StringComparison.InvariantCultureIgnoreCase))
                {
                    CapabilityInfo capabilityInfo = new CapabilityInfo();
                    capabilityInfo.Name = "zoom";
                    ReadSupportTypes(capabilityInfo, zoom.InnerText, speedSupport);
                    capabilityInfoList.Add(capabilityInfo);
                }
            }
            // PTZ counts as enabled when any axis is present or either click-to-center feature is
            // supported. For example, a camera with only ptzcenter "yes" has no capabilities but
            // still gets PtzEnabled true.
            if (capabilityInfoList.Count > 0 || cameraInfo.PtzSettings.IsPtzCenterAndZoomToRectangleSupported ||
                cameraInfo.PtzSettings.IsCenterOnPositionInViewSupported)
            {
                cameraInfo.PtzSettings.PtzEnabled = true;
            }
            // Capabilities is never null: a camera without axes gets an empty array.
            cameraInfo.PtzSettings.Capabilities = capabilityInfoList.ToArray();
            if (cameraNode["browsable"] != null)
            {
                // BrowsableStream is set only when browsable/streamable exists; otherwise it keeps
                // its starting value.
                XmlElement streamable = cameraNode["browsable"]["streamable"];
                if (streamable != null)
                {
                    cameraInfo.BrowsableStream = streamable.InnerText.Equals("yes", StringComparison.InvariantCultureIgnoreCase);
                }
            }
        }

        /// <summary>
        /// Read ptz capabilities from the image server
        /// </summary>
        /// <param name="capabilityInfo"></param>
        /// <param name="type"></param>
        /// <param name="speedSupport"></param>
        private static void ReadSupportTypes(CapabilityInfo capabilityInfo, string type, bool speedSupport)
        {
            // Every flag is reset first, so the result depends only on type and speedSupport.
            capabilityInfo.Absolute = false;
            capabilityInfo.Relative = false;
            capabilityInfo.Start = false;
            capabilityInfo.Stop = false;
            capabilityInfo.Speed = false;
            capabilityInfo.Automatic = false;
            // flag stays true for "ipix" and for any text not listed below, meaning no movement
            // mode was found, and it blocks the speed flags at the end.
            bool flag = true;
            string lower = type;
            if (lower != null)
            {
                // Matching is exact and case-sensitive, so "Absolute" falls through like unknown
                // text.
                switch (lower)
                {
                    case "ipix":
                        break;
                    // Every absolute variant also grants relative movement. The "+speed" in the
                    // text does not set Speed by itself.
                    case "absolute":
                    case "absolute+speed":
                    case "relative+absolute":
                    case "relative+absolute+speed":
                        capabilityInfo.Absolute = true;
                        capabilityInfo.Relative = true;
                        flag = false;
                        break;
                    case "relative":
                        capabilityInfo.Relative = true;
                        flag = false;
                        break;
                }
            }
            // Speed and Start come only from joystick support combined with a recognised mode.
            // "relative" with a joystick gives Relative, Speed and Start; "absolute+speed" without
            // one gives Absolute and Relative only. Stop and Automatic always stay false.
            if (speedSupport && !flag)
            {
                capabilityInfo.Speed = true;
                capabilityInfo.Start = true;
            }
        }

        /// <summary>
        /// Read Ipix configuration from the image server
        /// </summary>
        /// <param name="cameraInfo"></param>
        /// <param name="cameraNode"></param>
        private static void FillIpixInfo(CameraInfo cameraInfo, XmlNode cameraNode)
        {
            // IpixSettings is always created, so FillPresetInfo can read IpixEnabled for every
            // camera, including ones without ipix.
            cameraInfo.IpixSettings = new IpixInfo();
            XmlNode xmlNode = cameraNode.SelectSingleNode("ipix");
            // An ipix element needs an enabled child. When it is "yes", the hemisphere,
            // ceilingmount and homeposistion elements and all their children must exist, or a null
            // reference is thrown.
            if (xmlNode != null && xmlNode["enabled"].InnerText.Equals("yes", StringComparison.InvariantCultureIgnoreCase))
            {
                cameraInfo.IpixSettings.IpixEnabled = true;
                cameraInfo.IpixSettings.Hemisphere = new HemisphereInfo();
                // Values are parsed with invariant number formatting, so "0.5" reads the same on
                // any machine locale.
                cameraInfo.IpixSettings.Hemisphere.RadiusX = Convert.ToDouble(xmlNode["hemisphere"]["radiusx"].InnerText, NumberFormatInfo.InvariantInfo);
                cameraInfo.IpixSettings.Hemisphere.RadiusY = Convert.ToDouble(xmlNode["hemisphere"]["radiusy"].InnerText, NumberFormatInfo.InvariantInfo);
                cameraInfo.IpixSettings.Hemisphere.CenterX = Convert.ToDouble(xmlNode["hemisphere"]["centerx"].InnerText, NumberFormatInfo.InvariantInfo);
                cameraInfo.IpixSettings.Hemisphere.CenterY = Convert.ToDouble(xmlNode["hemisphere"]["centery"].InnerText, NumberFormatInfo.InvariantInfo);
                // This only switches CeilingMounted on; any other text leaves its starting value.
                if (xmlNode["ceilingmount"].InnerText.Equals("yes", StringComparison.InvariantCultureIgnoreCase))
                {
                    cameraInfo.IpixSettings.CeilingMounted = true;
                }
                cameraInfo.IpixSettings.Homeposition = new PositionInfo();
                // The element name must match the server's reply exactly as written, including its
                // spelling.
                cameraInfo.IpixSettings.Homeposition.Pan = Convert.ToDouble(xmlNode["homeposistion"]["pan"].InnerText, NumberFormatInfo.InvariantInfo);
                cameraInfo.IpixSettings.Homeposition.Tilt = Convert.ToDouble(xmlNode["homeposistion"]["tilt"].InnerText, NumberFormatInfo.InvariantInfo);
                cameraInfo.IpixSettings.Homeposition.Zoom = Convert.ToDouble(xmlNode["homeposistion"]["zoom"].InnerText, NumberFormatInfo.InvariantInfo);
            }
        }

        /// <summary>
        /// Read preset configuration from the image server
        /// </summary>
        /// <param name="cameraInfo"></param>
        /// <param name="cameraNode"></param>
        private static void FillPresetInfo(CameraInfo cameraInfo, XmlNode cameraNode)
        {
            List<PresetInfo> presetInfoList = new List<PresetInfo>();
            // The camera must have a presets element, or the indexer returns null and the loop
            // throws. Each child becomes a preset named by its inner text.
            foreach (XmlNode xmlNode1 in cameraNode["presets"].ChildNodes)
            {
                PresetInfo presetInfo = new PresetInfo();
                presetInfo.Name = xmlNode1.InnerText;
                // For ipix cameras, a preset also needs position parameters with the same name,
                // and presets without them are dropped. Other cameras keep every preset, with no
                // position.
                if (cameraInfo.IpixSettings.IpixEnabled)
                {
                    // The preset name is placed inside the XPath between double quotes to find its
                    // parameters.
                    XmlNode xmlNode2 = cameraNode.SelectSingleNode("ipix/presetparameters/preset[@name=\"" + presetInfo.Name + "\"]");
                    if (xmlNode2 == null)
                    {
                        continue;
                    }
                    presetInfo.Position = new PositionInfo();
                    // Pan, tilt and zoom children are required and parsed with invariant number
                    // formatting.
                    presetInfo.Position.Pan = Convert.ToDouble(xmlNode2["pan"].InnerText, NumberFormatInfo.InvariantInfo);
                    presetInfo.Position.Tilt = Convert.ToDouble(xmlNode2["tilt"].InnerText, NumberFormatInfo.InvariantInfo);
                    presetInfo.Position.Zoom = Convert.ToDouble(xmlNode2["zoom"].InnerText, NumberFormatInfo.InvariantInfo);
                }
                presetInfoList.Add(presetInfo);
            }
            // In FillRecorderInfo's order PtzSettings already exists; this guard covers a call
            // without FillCapabilities first.
            if (cameraInfo.PtzSettings == null)
            {
                cameraInfo.PtzSettings = new PtzInfo();
            }
            cameraInfo.PtzSettings.Presets = presetInfoList.ToArray();
        }
    }
}
