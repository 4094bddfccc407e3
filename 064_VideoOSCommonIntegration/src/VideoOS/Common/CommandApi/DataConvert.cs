/*
 * Fetches a system configuration XML document over HTTP and translates it into the proxy
 * ConfigurationInfo model. GetImageServerDocument builds an Authorization header from the supplied
 * credentials and hands the prepared request to DoGetImageServerDocument, which downloads the
 * body, picks a text encoding from its XML declaration and parses it. ConvertSystemXmlToProxy then
 * runs a fixed sequence of Read and Generate helpers; each walks the
 * /methodresponse/engines/engine elements and writes one property of the proxy. Every helper puts
 * the entries it builds ahead of whatever that array already held, so converting several documents
 * into one proxy accumulates them with the most recent document first. The helpers index most
 * child elements and attributes directly, so a document lacking them raises an exception instead
 * of being skipped.
 */
using System;
using System.Text;
using System.Xml;
using System.Net;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using VideoOS.Common.Proxy.Server;
using System.Xml.XPath;

namespace VideoOS.Common.CommandApi
{
    /// <summary>
    /// Utility class to convert from System.xml to Proxy classes
    /// </summary>
    public static class DataConvert
    {
        /// <summary>
        /// Helper function to retrieve configuration document from server given credentials. Internal XML document structure is the result from .../singlesysteminfo.xml
        /// </summary>
        /// <param name="serverAddress">Address to web server (http://server:port).</param>
        /// <param name="credentials">object holding credential details.</param>
        /// <returns>xml document being the result from singlesysteminfo.xml</returns>
        /// <exception cref="System.Exception">If serverAddress is null.</exception>
        /// <exception cref="System.Exception">If credentials is null.</exception>
        /// <exception cref="System.Exception">Errors related to attempt to retrieve configuration document.</exception>
        /// <exception cref="System.OutOfMemoryException">A Win32 exception that is raised if memory is exhausted.</exception>
        public static XmlDocument GetImageServerDocument(Uri serverAddress, ICredentials credentials)
        {
            // Delegates with isPublicRequest set to false, so the forceoutside query is not added.
            return GetImageServerDocument(serverAddress, credentials, false);
        }

        /// <summary>
        /// Helper function to retrieve configuration document from server given credentials. Internal XML document structure is the result from .../singlesysteminfo.xml
        /// </summary>
        /// <param name="serverAddress">Address to web server (http://server:port).</param>
        /// <param name="credentials">object holding credential details.</param>
        /// <param name="isPublicRequest">Set to true if is a public/external request.</param>
        /// <returns>xml document being the result from xml</returns>
        /// <exception cref="System.Exception">If serverAddress is null.</exception>
        /// <exception cref="System.Exception">If credentials is null.</exception>
        /// <exception cref="System.Exception">Errors related to attempt to retrieve configuration document.</exception>
        /// <exception cref="System.OutOfMemoryException">A Win32 exception that is raised if memory is exhausted.</exception>
        public static XmlDocument GetImageServerDocument(Uri serverAddress, ICredentials credentials, bool isPublicRequest)
        {
            // Both arguments are checked before any network work, so a caller gets
            // ArgumentNullException instead of a failure inside the request.
            if (serverAddress == null)
                throw new ArgumentNullException("serverAddress");

            if (credentials == null)
                throw new ArgumentNullException("credentials");

            string basicAuth;

            // Windows credentials are tried first; when present they are used even if Basic
            // credentials are also registered for the same address.
            NetworkCredential nc = credentials.GetCredential(serverAddress, "Windows");

            if (nc != null) // Windows Agent
                basicAuth = "WinNT://" + nc.Domain + "/" + nc.UserName + ":";
            else
            {
                // Without Windows credentials the Basic pair is sent as user:password; with
                // neither the method returns null and sends nothing, so callers must handle a null
                // document.
                nc = credentials.GetCredential(serverAddress, "Basic"); //No Windows Auth, try basic
                if (nc != null)
                    basicAuth = nc.UserName + ":" + nc.Password; // Basic Security
                else
                    return null; // No Security
            }

            // Only the scheme, host and port of serverAddress are kept; any path or query it
            // carried is replaced by /singlesysteminfo.xml.
            Uri uri = new UriBuilder(serverAddress.Scheme, serverAddress.DnsSafeHost, serverAddress.Port, "/singlesysteminfo.xml").Uri;
            // A public request rebuilds the same URI with forceoutside=yes as its query.
            if (isPublicRequest)
                uri = new UriBuilder(serverAddress.Scheme, serverAddress.DnsSafeHost, serverAddress.Port, "/singlesysteminfo.xml", "?forceoutside=yes").Uri;

            // The scheme of serverAddress must be http or https for this cast to produce a request
            // object.
            HttpWebRequest httpWebRequest = HttpWebRequest.Create(uri) as HttpWebRequest;

            // We want uncompressed data but already zipped so adding nothing won't speed up anything
            string encode = Convert.ToBase64String(Encoding.ASCII.GetBytes(basicAuth));

            httpWebRequest.Headers.Add("Authorization", "Basic " + encode);
            return DoGetImageServerDocument(httpWebRequest);
        }

        /// <summary>
        /// Perform a SingleSystemInfo xml GET request HttpWebRequest.
        /// </summary>
        /// <param name="httpWebRequest">Web request object containing all data needed for the request (including credentials)</param>
        /// <returns></returns>
        public static XmlDocument DoGetImageServerDocument(HttpWebRequest httpWebRequest)
        {
            // The caller must prepare the request completely, including any Authorization header;
            // this method only sends it and parses the reply.
            if (httpWebRequest == null)
                throw new ArgumentNullException("httpWebRequest");

            try
            {
                // GetResponse throws WebException for error statuses such as 404, and that
                // exception reaches the caller through the rethrowing catch below.
                HttpWebResponse httpResponse = httpWebRequest.GetResponse() as HttpWebResponse;
                // Any other status that GetResponse returns without throwing falls through to the
                // null result at the end.
                if (httpResponse.StatusCode == HttpStatusCode.OK)
                {
                    // Fetch the date into ba
                    byte[] ba;
                    // The whole body is buffered into one byte array because it is decoded twice:
                    // once as ASCII to find the declared encoding, then again with the chosen
                    // encoding.
                    using (Stream responseStream = httpResponse.GetResponseStream())
                    using (MemoryStream buffer = new MemoryStream())
                    {
                        responseStream.CopyTo(buffer);
                        ba = buffer.ToArray();
                    }

                    Encoding encoding;
                    // The ASCII view serves only to search for the encoding attribute; bytes
                    // outside ASCII turn into question marks here but do not change where that
                    // attribute is found.
                    string byteString = Encoding.ASCII.GetString(ba);
                    String encodeString = ""; //XmlReader will automatically resolve encoding when passed a string
                    // For a declaration <?xml version="1.0" encoding="utf-8"?> the index lands on
                    // the u of utf-8, and the closing quote found next ends the name.
                    int startIndex = byteString.IndexOf("encoding", StringComparison.Ordinal) + 10; // add 10 to eliminate 'encoding="'
                    if (startIndex >= 0)
                    {
                        // The name must be closed by a double quote; when no quote follows,
                        // endIndex is -1 and encodeString stays empty.
                        int endIndex = byteString.IndexOf("\"", startIndex, StringComparison.Ordinal);
                        if (endIndex > startIndex)
                            encodeString = byteString.Substring(startIndex, endIndex - startIndex);
                    }
                    // Encoding.GetEncoding throws for an empty or unknown name; every such failure
                    // except OutOfMemoryException selects UTF-8 instead.
                    try
                    {
                        encoding = Encoding.GetEncoding(encodeString);
                    }
                    catch (OutOfMemoryException)
                    {
                        throw;
                    }
                    catch (Exception)
                    {
                        encoding = Encoding.UTF8;
                    }

                    try
                    {
                        // The bytes are turned into a string before loading, so LoadXml parses
                        // characters and does not apply the declaration's encoding again.
                        XmlDocument doc = new XmlDocument();
                        doc.LoadXml(encoding.GetString(ba));
                        return doc;
                    }
                    catch (Exception)
                    {
                        // If not possible to retrieve document
                        throw;
                    }
                }
            }
            catch (Exception) // 404 etc)
            {
                // If not possible to retrieve document
                throw;
            }


            // Reached when the response status is something other than OK.
            return null;
        }

        /// <summary>
        /// Convert a serverconfig document to proxy style
        /// </summary>
        /// <param name="proxy">ConfigurationInfo object to populate</param>
        /// <param name="serverConfig">ServerConfig object</param>
        public static void ConvertSystemXmlToProxy(ConfigurationInfo proxy, XmlDocument serverConfig)
        {
            if (proxy == null)
            {
                proxy = new ConfigurationInfo();
                proxy.ServerOptions = new ServerOption[0];
            }

            // Each helper writes a separate property of proxy and reads serverConfig on its own,
            // so no helper consumes another's output; the Generate helpers refer to cameras,
            // outputs, devices and events by the same GUIDs that the Read helpers store.
            ReadApplicationSecurity(proxy, serverConfig);
            ReadLicenses(proxy, serverConfig);
            ReadEventTypes(proxy, serverConfig);
            ReadAlertTypes(proxy, serverConfig);
            ReadRecorders(proxy, serverConfig);
            ReadDeviceMappings(proxy, serverConfig);
            ReadMatrixMonitors(proxy, serverConfig);

            GenerateCameraGroups(proxy, serverConfig);
            GenerateOutputGroups(proxy, serverConfig);
            GenerateMicrophoneGroups(proxy, serverConfig);
            GenerateSpeakerGroups(proxy, serverConfig);
            GenerateEventTypeGroups(proxy, serverConfig);
            GenerateAlertTypeGroups(proxy, serverConfig);
        }

        /// <summary>
        /// Returns 'name' attribute of master engine if found or first available engine found or "".
        /// </summary>
        /// <param name="serverConfig"></param>
        /// <returns></returns>
        public static string GetMasterEngineName(IXPathNavigable serverConfig)
        {
            // Accepts any IXPathNavigable, so an XmlDocument or an XPathDocument can be passed.
            if (serverConfig == null)
                throw new ArgumentNullException("serverConfig");

            string name = string.Empty;
            XPathNavigator nav = serverConfig.CreateNavigator(); // break out of loop as soon as master is found

            // The XPath test compares master with "yes" exactly, so "Yes" does not mark a master
            // here, while ReadRecorders and ReadMatrixMonitors accept any case.
            XPathNavigator theMaster = nav.SelectSingleNode("/methodresponse/engines/engine[@master = \"yes\"]");

            if (theMaster != null)
                name = theMaster.GetAttribute("name", string.Empty);
            else
            {
                // Without a master the first engine in document order is used; with no engine at
                // all InvalidOperationException is thrown, so an empty result means the chosen
                // engine has no name attribute, since GetAttribute returns an empty string then.
                XPathNavigator engineNode = nav.SelectSingleNode("/methodresponse/engines/engine");
                if (engineNode != null)
                    name = engineNode.GetAttribute("name", string.Empty);
                else
                    throw new InvalidOperationException("No engine found");
            }

            return name;
        }

        /// <summary>
        /// Collects device pairings from each engine's devicemappings and from a devicemappings
        /// element directly under methodresponse. A pair is kept only when both device1guid and
        /// device2guid exist; a missing device2guid drops it without error, while a GUID text that
        /// does not parse throws FormatException.
        /// </summary>
        private static void ReadDeviceMappings(ConfigurationInfo proxy, XmlDocument serverConfig)
        {
            List<DeviceMappingInfo> mappings = new List<DeviceMappingInfo>();
            foreach (XmlNode engineNode in serverConfig.SelectNodes("/methodresponse/engines/engine"))
            {
                foreach (XmlNode deviceMappingNode in engineNode.SelectNodes("devicemappings/devicemapping"))
                {
                    DeviceMappingInfo mapping = new DeviceMappingInfo();
                    XmlNode deviceANode = deviceMappingNode.SelectSingleNode("device1guid");
                    if (deviceANode != null)
                    {
                        mapping.DeviceA = new Guid(deviceANode.InnerText);
                        XmlNode deviceBNode = deviceMappingNode.SelectSingleNode("device2guid");
                        if (deviceBNode != null)
                        {
                            mapping.DeviceB = new Guid(deviceBNode.InnerText);
                            mappings.Add(mapping);
                        }
                    }
                }
            }

            // First layer
            foreach (XmlNode deviceMappingNode in serverConfig.SelectNodes("/methodresponse/devicemappings/devicemapping"))
            {
                DeviceMappingInfo mapping = new DeviceMappingInfo();
                XmlNode deviceANode = deviceMappingNode.SelectSingleNode("device1guid");
                if (deviceANode != null)
                {
                    mapping.DeviceA = new Guid(deviceANode.InnerText);
                    XmlNode deviceBNode = deviceMappingNode.SelectSingleNode("device2guid");
                    if (deviceBNode != null)
                    {
                        mapping.DeviceB = new Guid(deviceBNode.InnerText);
                        mappings.Add(mapping);
                    }
                }
            }

            // Mappings already on the proxy follow the new ones; duplicates are not removed.
            if (proxy.DeviceMappings != null)
                mappings.AddRange(proxy.DeviceMappings);

            proxy.DeviceMappings = mappings.ToArray();
        }

        /// <summary>
        /// Only engines whose master attribute equals yes in any case contribute monitors. Each
        /// monitor needs a parseable guid attribute and a name child element; monitors lacking
        /// either are skipped instead of aborting the conversion.
        /// </summary>
        private static void ReadMatrixMonitors(ConfigurationInfo proxy, XmlDocument serverConfig)
        {
            List<MatrixMonitorInfo> targetMonitors = new List<MatrixMonitorInfo>();
            foreach (XmlNode engineNode in serverConfig.SelectNodes("/methodresponse/engines/engine"))
            {
                XmlAttribute attribute = engineNode.Attributes["master"];
                if (attribute == null || attribute.Value.ToString().Equals("yes", StringComparison.CurrentCultureIgnoreCase) == false)
                    continue;
                {
                    foreach (XmlNode monitorNode in engineNode.SelectNodes("matrix/matrixmonitors/matrixmonitor"))
                    {
                        MatrixMonitorInfo monitor = new MatrixMonitorInfo();
                        var monitorGuid = monitorNode.Attributes["guid"];
                        if (monitorGuid != null)
                        {
                            // Unlike the other readers here, a malformed monitor GUID is caught
                            // and only that monitor is dropped.
                            try
                            {
                                monitor.MatrixMonitorId = new Guid(monitorGuid.InnerText);
                            }
                            catch (FormatException)
                            {
                                continue;
                            }
                            catch (OverflowException)
                            {
                                continue;
                            }


                            var monitorName = monitorNode.SelectSingleNode("name");

                            if (monitorName != null)
                            {
                                monitor.DisplayName = monitorName.InnerText;

                                targetMonitors.Add(monitor);
                            }
                        }
                    }
                }
            }
            if (proxy.MatrixMonitors != null)
                targetMonitors.AddRange(proxy.MatrixMonitors);

            proxy.MatrixMonitors = targetMonitors.ToArray();
        }

        /// <summary>
        /// Builds one camera group per engine, keyed by the engine's guid element and named by its
        /// name attribute, listing the GUIDs of all of that engine's cameras. Nested groups are
        /// left empty, and an engine missing guid or name throws.
        /// </summary>
        private static void GenerateCameraGroups(ConfigurationInfo proxy, XmlDocument serverConfig)
        {
            List<CameraGroupInfo> groups = new List<CameraGroupInfo>();
            foreach (XmlNode engineNode in serverConfig.SelectNodes("/methodresponse/engines/engine"))
            {
                CameraGroupInfo group = new CameraGroupInfo();

                group.GroupId = new Guid(engineNode["guid"].InnerText);
                group.Name = engineNode.Attributes["name"].Value.ToString();
                group.Description = string.Empty;

                List<Guid> camList = new List<Guid>();
                foreach (XmlNode node in engineNode.SelectNodes("cameras/camera"))
                    camList.Add(new Guid(node["guid"].InnerText));

                group.CameraGroups = new CameraGroupInfo[0];
                group.Cameras = camList.ToArray();

                groups.Add(group);
            }

            // Groups already on the proxy follow the new ones, the same merge every Generate
            // helper uses.
            if (proxy.CameraGroups != null)
                groups.AddRange(proxy.CameraGroups);
            proxy.CameraGroups = groups.ToArray();
        }

        /// <summary>
        /// Builds a two-level tree: one group per engine holding one subgroup per camera whose
        /// userrights/outputs reads yes, each subgroup listing that camera's output GUIDs. The
        /// engine-level Outputs array stays empty, so outputs are reachable only through camera
        /// subgroups.
        /// </summary>
        private static void GenerateOutputGroups(ConfigurationInfo proxy, XmlDocument serverConfig)
        {
            List<OutputGroupInfo> groups = new List<OutputGroupInfo>();
            foreach (XmlNode engineNode in serverConfig.SelectNodes("/methodresponse/engines/engine"))
            {
                OutputGroupInfo group = new OutputGroupInfo();

                group.GroupId = new Guid(engineNode["guid"].InnerText);
                group.Name = engineNode.Attributes["name"].Value.ToString();
                group.Description = string.Empty;

                List<OutputGroupInfo> outputGroups = new List<OutputGroupInfo>();
                foreach (XmlNode cameraNode in engineNode.SelectNodes("cameras/camera"))
                {
                    OutputGroupInfo cameraMonitor = new OutputGroupInfo();
                    cameraMonitor.GroupId = new Guid(cameraNode["guid"].InnerText);
					// Each camera subgroup is keyed by the camera's GUID and named by its cameraid
					// attribute.
					cameraMonitor.Name = cameraNode.Attributes["cameraid"].Value.ToString();
					cameraMonitor.Description = string.Empty;

					XmlNode userRights = cameraNode.SelectSingleNode("userrights");
					// A camera without userrights or without an outputs element under it throws
					// here; any value other than exactly yes leaves the camera out of the tree.
					if (userRights["outputs"].InnerText == "yes")
					{
						List<Guid> outputMonitor = new List<Guid>();
						foreach (XmlNode outputNode in cameraNode.SelectNodes("outputs/output"))
						{
							// Outputs with an empty guid attribute are skipped; an output GUID
							// listed under two cameras appears in both subgroups.
							if (outputNode.Attributes["guid"].Value.ToString() == string.Empty)
								continue;
							outputMonitor.Add(new Guid(outputNode.Attributes["guid"].Value.ToString()));
						}

						cameraMonitor.Outputs = outputMonitor.ToArray();
						cameraMonitor.OutputGroups = new OutputGroupInfo[0];
						outputGroups.Add(cameraMonitor);
					}
				}
                group.OutputGroups = outputGroups.ToArray();
                group.Outputs = new Guid[0];

                groups.Add(group);
            }

            if (proxy.OutputGroups != null)
                groups.AddRange(proxy.OutputGroups);
            proxy.OutputGroups = groups.ToArray();
        }

        /// <summary>
        /// Builds one microphone group per engine from its audiodevices/audiodevice elements, with
        /// the same keying and naming as the camera groups.
        /// </summary>
        private static void GenerateMicrophoneGroups(ConfigurationInfo proxy, XmlDocument serverConfig)
        {
            List<MicrophoneGroupInfo> groups = new List<MicrophoneGroupInfo>();
            foreach (XmlNode engineNode in serverConfig.SelectNodes("/methodresponse/engines/engine"))
            {
                MicrophoneGroupInfo group = new MicrophoneGroupInfo();

                group.GroupId = new Guid(engineNode["guid"].InnerText);
                group.Name = engineNode.Attributes["name"].Value.ToString();
                group.Description = string.Empty;

                List<Guid> audioList = new List<Guid>();
                foreach (XmlNode node in engineNode.SelectNodes("audiodevices/audiodevice"))
                    audioList.Add(new Guid(node["guid"].InnerText));

                group.MicrophoneGroups = new MicrophoneGroupInfo[0];
                group.Microphones = audioList.ToArray();

                groups.Add(group);
            }

            if (proxy.MicrophoneGroups != null)
                groups.AddRange(proxy.MicrophoneGroups);
            proxy.MicrophoneGroups = groups.ToArray();
        }

        /// <summary>
        /// Builds one speaker group per engine from its speakerdevices/speakerdevice elements,
        /// keyed and named like the other per-engine groups.
        /// </summary>
        private static void GenerateSpeakerGroups(ConfigurationInfo proxy, XmlDocument serverConfig)
        {
            List<SpeakerGroupInfo> groups = new List<SpeakerGroupInfo>();
            foreach (XmlNode engineNode in serverConfig.SelectNodes("/methodresponse/engines/engine"))
            {
                SpeakerGroupInfo group = new SpeakerGroupInfo();

                group.GroupId = new Guid(engineNode["guid"].InnerText);
                group.Name = engineNode.Attributes["name"].Value.ToString();
                group.Description = string.Empty;

                List<Guid> audioList = new List<Guid>();
                foreach (XmlNode node in engineNode.SelectNodes("speakerdevices/speakerdevice"))
                    audioList.Add(new Guid(node["guid"].InnerText));

                group.SpeakerGroups = new SpeakerGroupInfo[0];
                group.Speakers = audioList.ToArray();

                groups.Add(group);
            }

            if (proxy.SpeakerGroups != null)
                groups.AddRange(proxy.SpeakerGroups);
            proxy.SpeakerGroups = groups.ToArray();
        }

        /// <summary>
        /// Per engine, builds a group whose EventTypes are the manual global events and whose
        /// subgroups are the cameras with the events right, each listing that camera's manual event
        /// GUIDs. The filter is a type attribute equal to manual in any case, the same one
        /// ReadEventTypes applies.
        /// </summary>
        private static void GenerateEventTypeGroups(ConfigurationInfo proxy, XmlDocument serverConfig)
        {
            List<EventTypeGroupInfo> groups = new List<EventTypeGroupInfo>();
            foreach (XmlNode engineNode in serverConfig.SelectNodes("/methodresponse/engines/engine"))
            {
                EventTypeGroupInfo group = new EventTypeGroupInfo();

                group.GroupId = new Guid(engineNode["guid"].InnerText);
                group.Name = engineNode.Attributes["name"].Value.ToString();
                group.Description = string.Empty;

                List<EventTypeGroupInfo> eventGroups = new List<EventTypeGroupInfo>();
                foreach (XmlNode cameraNode in engineNode.SelectNodes("cameras/camera"))
                {
                    EventTypeGroupInfo cameraEvent = new EventTypeGroupInfo();
                    cameraEvent.GroupId = new Guid(cameraNode["guid"].InnerText);
                    cameraEvent.Name = cameraNode.Attributes["cameraid"].Value.ToString();
                    cameraEvent.Description = string.Empty;

                    XmlNode userRights = cameraNode.SelectSingleNode("userrights");
                    if (userRights["events"].InnerText == "yes")
                    {
                        List<Guid> eventType = new List<Guid>();
                        foreach (XmlNode eventNode in cameraNode.SelectNodes("events/event"))
                        {
                            // Comparing with string.Empty is only an emptiness test; a missing
                            // type or guid attribute throws.
                            if (eventNode.Attributes["type"].Value.Equals("manual", StringComparison.OrdinalIgnoreCase)
                                && !eventNode.Attributes["guid"].Value.Equals(string.Empty, StringComparison.OrdinalIgnoreCase))
                            {
                                eventType.Add(new Guid(eventNode.Attributes["guid"].Value.ToString()));
                            }
                        }

                        cameraEvent.EventTypes = eventType.ToArray();
                        cameraEvent.EventTypeGroups = new EventTypeGroupInfo[0];
                        eventGroups.Add(cameraEvent);
                    }
                }
                group.EventTypeGroups = eventGroups.ToArray();

                List<Guid> globalTypeId = new List<Guid>();
                foreach (XmlNode eventNode in engineNode.SelectNodes("globalevents/event"))
                {
                    if (eventNode.Attributes["type"].Value.Equals("manual", StringComparison.OrdinalIgnoreCase)
                        && eventNode.Attributes["guid"].Value.ToString() != string.Empty)
                    {
                        globalTypeId.Add(new Guid(eventNode.Attributes["guid"].Value.ToString()));
                    }
                }

                // The engine-level EventTypes hold global events only; camera events live in the
                // subgroups.
                group.EventTypes = globalTypeId.ToArray();
                groups.Add(group);
            }

            if (proxy.EventTypeGroups != null)
                groups.AddRange(proxy.EventTypeGroups);
            proxy.EventTypeGroups = groups.ToArray();
        }

        /// <summary>
        /// Unlike event groups, alert groups include events of every type. Global events with both
        /// parent and parentguid attributes are gathered into one subgroup per parent, the others
        /// go straight into the engine's AlertTypes, and camera subgroups are added after the
        /// parent subgroups in AlertTypeGroups.
        /// </summary>
        private static void GenerateAlertTypeGroups(ConfigurationInfo proxy, XmlDocument serverConfig)
        {
            List<AlertTypeGroupInfo> groups = new List<AlertTypeGroupInfo>();
            foreach (XmlNode engineNode in serverConfig.SelectNodes("/methodresponse/engines/engine"))
            {
                AlertTypeGroupInfo group = new AlertTypeGroupInfo();

                group.GroupId = new Guid(engineNode["guid"].InnerText);
                group.Name = engineNode.Attributes["name"].Value.ToString();
                group.Description = string.Empty;

                List<Guid> alerts = new List<Guid>();
                List<AlertTypeGroupInfo> alertGroups = new List<AlertTypeGroupInfo>();
                // alertTypeGroup and misCel hold the parent subgroup being filled; they are always
                // set together and cleared together.
                AlertTypeGroupInfo alertTypeGroup = null;
                List<Guid> misCel = null;

                foreach (XmlNode eventNode in engineNode.SelectNodes("globalevents/event"))
                {
                    if (eventNode.Attributes["guid"].Value.ToString() == string.Empty)
                        continue; // No Guid, skip this one

                    XmlAttribute parentEventName = eventNode.Attributes["parent"];
                    XmlAttribute parentEventGuid = eventNode.Attributes["parentguid"];
                    if (parentEventName != null && parentEventGuid != null) // 2 level struct
                    {
                        // A different parent name closes the open subgroup. Only adjacent events
                        // are joined, so parents A, A, B, A give three subgroups: A with two
                        // alerts, B with one, and a second A with one.
                        if (alertTypeGroup != null && (alertTypeGroup.Name != parentEventName.Value))
                        {
                            alertTypeGroup.AlertTypes = misCel.ToArray();
                            alertTypeGroup.AlertTypeGroups = new AlertTypeGroupInfo[0];
                            alertGroups.Add(alertTypeGroup);
                            alertTypeGroup = null;
                            misCel = null;
                        }
                        if (alertTypeGroup == null)
                        {
                            alertTypeGroup = new AlertTypeGroupInfo();
                            // The subgroup takes its GUID and name from the first event of the
                            // run; parentguid on later events with the same parent name is not
                            // compared.
                            alertTypeGroup.GroupId = new Guid(parentEventGuid.Value.ToString());
                            alertTypeGroup.Name = parentEventName.Value.ToString();
                            alertTypeGroup.Description = string.Empty;

                            misCel = new List<Guid>();
                        }
                        misCel.Add(new Guid(eventNode.Attributes["guid"].Value.ToString()));
                    }
                    else
                        alerts.Add(new Guid(eventNode.Attributes["guid"].Value.ToString()));
                }

                // Flushes the last open subgroup, since the loop closes one only when another
                // parent name follows.
                if (alertTypeGroup != null)
                {
                    alertTypeGroup.AlertTypes = misCel.ToArray();
                    alertTypeGroup.AlertTypeGroups = new AlertTypeGroupInfo[0];
                    alertGroups.Add(alertTypeGroup);
                }

                group.AlertTypes = alerts.ToArray();

                // Camera subgroups hold every event with a non-empty guid, whatever its type, for
                // cameras whose events right is yes.
                foreach (XmlNode cameraNode in engineNode.SelectNodes("cameras/camera"))
                {
                    AlertTypeGroupInfo cameraEvent = new AlertTypeGroupInfo();
                    cameraEvent.GroupId = new Guid(cameraNode["guid"].InnerText);
                    cameraEvent.Name = cameraNode.Attributes["cameraid"].Value.ToString();
                    cameraEvent.Description = string.Empty;

                    XmlNode userRights = cameraNode.SelectSingleNode("userrights");
                    if (userRights["events"].InnerText == "yes")
                    {
                        List<Guid> alertTypes = new List<Guid>();
                        foreach (XmlNode eventNode in cameraNode.SelectNodes("events/event"))
                        {
                            if (eventNode.Attributes["guid"].Value.ToString() == string.Empty)
                                continue; // No Guid, skip this one

                            alertTypes.Add(new Guid(eventNode.Attributes["guid"].Value.ToString()));
                        }

                        cameraEvent.AlertTypes = alertTypes.ToArray();
                        cameraEvent.AlertTypeGroups = new AlertTypeGroupInfo[0];
                        alertGroups.Add(cameraEvent);
                    }
                }

                group.AlertTypeGroups = alertGroups.ToArray();
                groups.Add(group);
            }

            if (proxy.AlertTypeGroups != null)
                groups.AddRange(proxy.AlertTypeGroups);
            proxy.AlertTypeGroups = groups.ToArray();
        }

        /// <summary>
        /// Each SmartClient right starts true and is cleared when any engine has the matching
        /// element with a value other than exactly yes; an engine without the element does not
        /// restrict. With two engines where one has viewsetup no, SmartClientSetup ends false.
        /// </summary>
        private static void ReadApplicationSecurity(ConfigurationInfo proxy, XmlDocument serverConfig)
        {
            bool youCanLive = true;
            bool youCanBrowse = true;
            bool youCanSetup = true;

            foreach (XmlNode engineNode in serverConfig.SelectNodes("/methodresponse/engines/engine"))
            {
                XmlNode right = engineNode.SelectSingleNode("userrights/viewlive");
                if (right != null)
                {
                    if (right.InnerText != "yes")
                        youCanLive = false;
                }

                right = engineNode.SelectSingleNode("userrights/viewbrowse");
                if (right != null)
                {
                    if (right.InnerText != "yes")
                        youCanBrowse = false;
                }

                right = engineNode.SelectSingleNode("userrights/viewsetup");
                if (right != null)
                {
                    if (right.InnerText != "yes")
                        youCanSetup = false;
                }
            }

            // An ApplicationAccess already on the proxy is kept unchanged, so the first document
            // converted into a proxy decides these rights.
            if (proxy.ApplicationAccess == null)
            {
                proxy.ApplicationAccess = new ApplicationSecurityInfo();
                proxy.ApplicationAccess.SmartClientSecurity = new SmartClientSecurityInfo();
                proxy.ApplicationAccess.SmartClientSecurity.SmartClientLive = youCanLive;
                proxy.ApplicationAccess.SmartClientSecurity.SmartClientBrowse = youCanBrowse;
                proxy.ApplicationAccess.SmartClientSecurity.SmartClientSetup = youCanSetup;
            }
        }

        /// <summary>
        /// Finds the first pluginconfigurations element under any direct child of methodresponse
        /// and copies it into its own document so the absolute XPath starts at it. Each
        /// pluginconfiguration becomes a LicenseInfo with its id attribute parsed as a GUID and its
        /// full XML as Data; a missing or malformed id throws.
        /// </summary>
        private static void ReadLicenses(ConfigurationInfo proxy, XmlDocument serverConfig)
        {
            List<LicenseInfo> licenses = new List<LicenseInfo>();
            XmlNode pluginConfigurations = serverConfig.SelectSingleNode("/methodresponse/*/pluginconfigurations");
            if (pluginConfigurations != null)
            {
                // Create XML document
                XmlDocument lpcDocument = new XmlDocument();
                lpcDocument.LoadXml(pluginConfigurations.OuterXml);
                foreach (XmlNode licenseNode in lpcDocument.SelectNodes("/pluginconfigurations/pluginconfiguration"))
                {
                    LicenseInfo license = new LicenseInfo();
                    license.LicenseId = new Guid(licenseNode.Attributes["id"].Value.ToString());
                    license.Data = licenseNode.OuterXml;
                    licenses.Add(license);
                }
            }

            if (proxy.Licenses != null)
                licenses.AddRange(proxy.Licenses);
            proxy.Licenses = licenses.ToArray();
        }

        /// <summary>
        /// Camera manual events are de-duplicated by GUID with a linear search over everything
        /// collected so far, across all cameras of all engines; global manual events are appended
        /// without searching the list. Each name is the event element's inner text.
        /// </summary>
        private static void ReadEventTypes(ConfigurationInfo proxy, XmlDocument serverConfig)
        {
            List<EventTypeInfo> eventTypes = new List<EventTypeInfo>();
            foreach (XmlNode engineNode in serverConfig.SelectNodes("/methodresponse/engines/engine"))
            {
                foreach (XmlNode cameraNode in engineNode.SelectNodes("cameras/camera"))
                {
                    XmlNode userRights = cameraNode.SelectSingleNode("userrights");
                    if (userRights["events"].InnerText == "yes")
                    {
                        foreach (XmlNode eventNode in cameraNode.SelectNodes("events/event"))
                        {
                            if (!eventNode.Attributes["type"].Value.Equals("manual", StringComparison.OrdinalIgnoreCase))
                                continue;

                            if (eventNode.Attributes["guid"].Value.ToString() == string.Empty)
                                continue; // No Guid, skip this one

                            Guid typeId = new Guid(eventNode.Attributes["guid"].Value.ToString());

                            bool isInList = false;
                            foreach (EventTypeInfo eventInList in eventTypes)
                            {
                                if (eventInList.EventTypeId == typeId)
                                {
                                    isInList = true;
                                    break;
                                }
                            }
                            if (!isInList)
                            {
                                EventTypeInfo eventType = new EventTypeInfo();
                                eventType.EventTypeId = typeId;
                                eventType.Name = eventNode.InnerText;
                                eventTypes.Add(eventType);
                            }
                        }
                    }
                }
                foreach (XmlNode eventNode in engineNode.SelectNodes("globalevents/event"))
                {
                    if (eventNode.Attributes["type"].Value.Equals("manual", StringComparison.OrdinalIgnoreCase)
                        && eventNode.Attributes["guid"].Value.ToString() != string.Empty)
                    {
                        EventTypeInfo eventType = new EventTypeInfo();
                        eventType.EventTypeId = new Guid(eventNode.Attributes["guid"].Value.ToString());
                        eventType.Name = eventNode.InnerText;
                        eventType.Description = string.Empty;
                        eventTypes.Add(eventType);
                    }
                }
            }

            if (proxy.EventTypes != null)
                eventTypes.AddRange(proxy.EventTypes);
            proxy.EventTypes = eventTypes.ToArray();
        }

        /// <summary>
        /// Collects every event with a non-empty guid from cameras whose events right is yes and
        /// from the engine's global events, with no type filter and no de-duplication, so one GUID
        /// referenced by two cameras yields two entries.
        /// </summary>
        private static void ReadAlertTypes(ConfigurationInfo proxy, XmlDocument serverConfig)
        {
            List<AlertTypeInfo> alertTypes = new List<AlertTypeInfo>();
            foreach (XmlNode engineNode in serverConfig.SelectNodes("/methodresponse/engines/engine"))
            {
                foreach (XmlNode cameraNode in engineNode.SelectNodes("cameras/camera"))
                {
                    XmlNode userRights = cameraNode.SelectSingleNode("userrights");
                    if (userRights["events"].InnerText == "yes")
                    {
                        foreach (XmlNode eventNode in cameraNode.SelectNodes("events/event"))
                        {
                            if (eventNode.Attributes["guid"].Value.ToString() == string.Empty)
                                continue;

                            AlertTypeInfo alertType = new AlertTypeInfo();
                            alertType.AlertTypeId = new Guid(eventNode.Attributes["guid"].Value.ToString());
                            alertType.Name = eventNode.InnerText;
                            alertTypes.Add(alertType);
                        }
                    }
                }
                foreach (XmlNode eventNode in engineNode.SelectNodes("globalevents/event"))
                {
                    if (eventNode.Attributes["guid"].Value.ToString() == string.Empty)
                        continue; // No Guid, skip this one

                    AlertTypeInfo alertType = new AlertTypeInfo();
                    alertType.AlertTypeId = new Guid(eventNode.Attributes["guid"].Value.ToString());
                    alertType.Name = eventNode.InnerText;
                    alertType.Description = string.Empty;
                    alertTypes.Add(alertType);
                }
            }

            if (proxy.AlertTypes != null)
                alertTypes.AddRange(proxy.AlertTypes);
            proxy.AlertTypes = alertTypes.ToArray();
        }

        /// <summary>
        /// Builds one RecorderInfo per engine, then moves the master engine's recorder to the front
        /// of the new entries. If several engines are marked master, the last marked one is moved.
        /// </summary>
        private static void ReadRecorders(ConfigurationInfo proxy, XmlDocument serverConfig)
        {
            RecorderInfo masterRecorder = null;
            List<RecorderInfo> recorderInfo = new List<RecorderInfo>();
            foreach (XmlNode engineNode in serverConfig.SelectNodes("/methodresponse/engines/engine"))
            {
                RecorderInfo recorder = new RecorderInfo();
                recorder.RecorderId = new Guid(engineNode["guid"].InnerText);
                recorder.Name = engineNode.Attributes["name"].Value.ToString();
                recorder.HostName = engineNode["hostname"].InnerText;
                XmlAttribute attribute = engineNode.Attributes["master"];

                if (attribute != null && attribute.InnerText.Equals("yes", StringComparison.OrdinalIgnoreCase))
                    masterRecorder = recorder;

                int webPort = Convert.ToInt32(engineNode["port"].InnerText, CultureInfo.InvariantCulture);
                recorder.WebServerUri = new UriBuilder("http", recorder.HostName, webPort).Uri.AbsoluteUri.ToString();

                // If there is no default recording time (backwards compatibility) set it to 0, meaning no data. Web-client, completely locked down
                recorder.DefaultRecordingTimeSeconds = 0;
                // A present element must hold an integer in invariant format, otherwise Convert
                // throws.
                XmlElement defTime = engineNode["defaultrecordingtimeseconds"];
                if (defTime != null)
                    recorder.DefaultRecordingTimeSeconds = Convert.ToInt32(defTime.InnerText, CultureInfo.InvariantCulture);

                // if there is no xml encoding XSL should assume ASCII
                XmlAttribute encodingType = engineNode.Attributes["xmlencoding"];
                if (encodingType != null)
                    recorder.XmlEncoding = encodingType.InnerText;
                else
                    recorder.XmlEncoding = string.Empty;

                // if there is no lastmodified attribute...The file wasn't saved by an image server, you can't trust the data...
                // Load your shit from scratch.
                XmlAttribute lastModifiedNode = engineNode.Attributes["lastmodified"];
                // The attribute is parsed with the invariant culture, so it must use a
                // culture-neutral date format.
                if (lastModifiedNode != null)
                    recorder.LastModified = DateTime.Parse(lastModifiedNode.InnerText, CultureInfo.InvariantCulture);
                else
                    recorder.LastModified = DateTime.MinValue;

                FillRecorderInfo(recorder, engineNode);
                recorderInfo.Add(recorder);
            }

            // The master goes first only among recorders from this document; recorders already on
            // the proxy follow all of them.
            if (masterRecorder != null)
            {
                recorderInfo.Remove(masterRecorder);
                recorderInfo.Insert(0, masterRecorder);
            }

            if (proxy.Recorders != null)
                recorderInfo.AddRange(proxy.Recorders);

            proxy.Recorders = recorderInfo.ToArray();
        }

        /// <summary>
        /// Fills the device arrays of one recorder from its engine element, stamping every device
        /// with the recorder's ID so devices can be traced back to their engine.
        /// </summary>
        private static void FillRecorderInfo(RecorderInfo recorderInfo, XmlNode engineNode)
        {
            List<CameraInfo> cameraInfo = new List<CameraInfo>();
            List<OutputInfo> outputInfo = new List<OutputInfo>();
            List<InputInfo> inputInfo = new List<InputInfo>();
            List<MicrophoneInfo> microphoneInfo = new List<MicrophoneInfo>();
            List<SpeakerInfo> speakerInfo = new List<SpeakerInfo>();

            // Add Audio Devices
            foreach (XmlNode audioDeviceNode in engineNode.SelectNodes("audiodevices/audiodevice"))
            {
                // Each audio device needs guid and displayname child elements; MulticastEnabled
                // becomes true only for a multicast attribute equal to yes in any case.
                MicrophoneInfo microphone = new MicrophoneInfo();
                microphone.DeviceId = new Guid(audioDeviceNode["guid"].InnerText);
                microphone.RecorderId = recorderInfo.RecorderId;
                microphone.Name = audioDeviceNode["displayname"].InnerText;
                microphone.MulticastEnabled = false;
                XmlNode multicast = audioDeviceNode.Attributes["multicast"];
                if (multicast != null && multicast.InnerText.Equals("yes", StringComparison.OrdinalIgnoreCase))
                    microphone.MulticastEnabled = true;

                FillAudioSecurity(microphone, audioDeviceNode);
                microphoneInfo.Add(microphone);
            }

            // Add Speaker Devices
            foreach (XmlNode speakerDeviceNode in engineNode.SelectNodes("speakerdevices/speakerdevice"))
            {
                // Speakers are read exactly like microphones, with an extra speak right filled by
                // FillSpeakerSecurity.
                SpeakerInfo speaker = new SpeakerInfo();
                speaker.DeviceId = new Guid(speakerDeviceNode["guid"].InnerText);
                speaker.RecorderId = recorderInfo.RecorderId;
                speaker.Name = speakerDeviceNode["displayname"].InnerText;
                speaker.MulticastEnabled = false;
                XmlNode multicast = speakerDeviceNode.Attributes["multicast"];
                if (multicast != null && multicast.InnerText.Equals("yes", StringComparison.OrdinalIgnoreCase))
                    speaker.MulticastEnabled = true;
                FillSpeakerSecurity(speaker, speakerDeviceNode);
                speakerInfo.Add(speaker);
            }

            // Add Cameras and Outputs	
            foreach (XmlNode cameraNode in engineNode.SelectNodes("cameras/camera"))
            {
                CameraInfo curCamera = new CameraInfo();
                curCamera.DeviceId = new Guid(cameraNode["guid"].InnerText);
                curCamera.RecorderId = recorderInfo.RecorderId;
                curCamera.Name = cameraNode.Attributes["cameraid"].Value.ToString();
                // MaxFPS defaults to 30 when the element is absent; a present value is parsed with
                // invariant number format, so 12.5 must be written with a dot.
                XmlNode node = cameraNode.SelectSingleNode("maxfps");
                if (node != null)
                    curCamera.MaxFPS = Double.Parse(node.InnerText, NumberFormatInfo.InvariantInfo);
                else
                    curCamera.MaxFPS = 30;

                node = cameraNode.SelectSingleNode("shortcut");
                if (node != null)
                    curCamera.Shortcut = node.InnerText;

                curCamera.Description = string.Empty;
                curCamera.MulticastEnabled = false;
                XmlNode multicast = cameraNode.Attributes["multicast"];
                if (multicast != null && multicast.InnerText.Equals("yes", StringComparison.OrdinalIgnoreCase))
                    curCamera.MulticastEnabled = true;

                // FillCapabilities must run before FillPresetInfo: it assigns a new PtzInfo, which
                // would discard presets stored earlier.
                FillCameraSecurity(curCamera, cameraNode);
                FillCapabilities(curCamera, cameraNode);
                FillIpixInfo(curCamera);
                FillPanoramicLensInfo(curCamera, cameraNode);
                FillPresetInfo(curCamera, cameraNode);
                cameraInfo.Add(curCamera);

                // Outputs are collected per recorder, not per camera: an output listed under
                // several cameras of this engine is added once, named by its first occurrence.
                XmlNode userRights = cameraNode.SelectSingleNode("userrights");
                if (GetSecurityValue(userRights, "outputs").Equals("yes", StringComparison.OrdinalIgnoreCase))
                {
                    foreach (XmlNode outputNode in cameraNode.SelectNodes("outputs/output"))
                    {
                        if (outputNode.Attributes["guid"].Value.ToString() == string.Empty)
                            continue;

                        Guid deviceId = new Guid(outputNode.Attributes["guid"].Value.ToString());

                        bool isInList = false;
                        foreach (OutputInfo outputInList in outputInfo)
                        {
                            if (outputInList.DeviceId == deviceId)
                            {
                                isInList = true;
                                break;
                            }
                        }
                        if (!isInList)
                        {
                            OutputInfo output = new OutputInfo();
                            output.OutputSecurity = new OutputSecurityInfo();
                            output.OutputSecurity.Activate = true; //added activate support
                            output.DeviceId = deviceId;
                            output.RecorderId = recorderInfo.RecorderId;
                            output.Name = outputNode.InnerText;
                            outputInfo.Add(output);
                        }
                    }
                }
            }

            recorderInfo.Cameras = cameraInfo.ToArray();
            recorderInfo.Outputs = outputInfo.ToArray();
            recorderInfo.Inputs = inputInfo.ToArray();
            recorderInfo.Microphones = microphoneInfo.ToArray();
            recorderInfo.Speakers = speakerInfo.ToArray();
        }

        /// <summary>
        /// Each right is true only when its element under userrights reads yes in any case; a
        /// missing userrights node or element yields false through GetSecurityValue.
        /// </summary>
        private static void FillAudioSecurity(MicrophoneInfo microphoneInfo, XmlNode audioNode)
        {
            XmlNode userRights = audioNode.SelectSingleNode("userrights");

            microphoneInfo.MicrophoneSecurity = new MicrophoneSecurityInfo();
            microphoneInfo.MicrophoneSecurity.Live = GetSecurityValue(userRights, "live").Equals("yes", StringComparison.OrdinalIgnoreCase);
            microphoneInfo.MicrophoneSecurity.Browse = GetSecurityValue(userRights, "browse").Equals("yes", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Same rule as FillAudioSecurity, with an extra speak right.
        /// </summary>
        private static void FillSpeakerSecurity(SpeakerInfo speakerInfo, XmlNode audioNode)
        {
            XmlNode userRights = audioNode.SelectSingleNode("userrights");

            speakerInfo.SpeakerSecurity = new SpeakerSecurityInfo();
            speakerInfo.SpeakerSecurity.Live = GetSecurityValue(userRights, "live").Equals("yes", StringComparison.OrdinalIgnoreCase);
            speakerInfo.SpeakerSecurity.Browse = GetSecurityValue(userRights, "browse").Equals("yes", StringComparison.OrdinalIgnoreCase);
            speakerInfo.SpeakerSecurity.Speak = GetSecurityValue(userRights, "speak").Equals("yes", StringComparison.OrdinalIgnoreCase);
        }

        private static void FillCameraSecurity(CameraInfo cameraInfo, XmlNode cameraNode)
        {
            XmlNode userRights = cameraNode.SelectSingleNode("userrights");

            cameraInfo.CameraSecurity = new CameraSecurityInfo();
            cameraInfo.CameraSecurity.Live = GetSecurityValue(userRights, "live").Equals("yes", StringComparison.OrdinalIgnoreCase);
            cameraInfo.CameraSecurity.Browse = GetSecurityValue(userRights, "browse").Equals("yes", StringComparison.OrdinalIgnoreCase);
            cameraInfo.CameraSecurity.ExportAvi = GetSecurityValue(userRights, "aviexport").Equals("yes", StringComparison.OrdinalIgnoreCase);
            cameraInfo.CameraSecurity.ExportJpeg = GetSecurityValue(userRights, "jpegexport").Equals("yes", StringComparison.OrdinalIgnoreCase);
            cameraInfo.CameraSecurity.ExportDatabase = GetSecurityValue(userRights, "databaseexport").Equals("yes", StringComparison.OrdinalIgnoreCase);
            cameraInfo.CameraSecurity.SmartSearch = GetSecurityValue(userRights, "smartsearch").Equals("yes", StringComparison.OrdinalIgnoreCase);
            cameraInfo.CameraSecurity.GetSequences = GetSecurityValue(userRights, "sequences").Equals("yes", StringComparison.OrdinalIgnoreCase);

            // StartRecording defaults to false when its element is absent and becomes true only
            // for yes in any case.
            cameraInfo.CameraSecurity.StartRecording = false;
            XmlElement securityElem = userRights["startrecording"];
            if (securityElem != null)
                cameraInfo.CameraSecurity.StartRecording = securityElem.InnerText.Equals("yes", StringComparison.OrdinalIgnoreCase);
            cameraInfo.CameraSecurity.PtzSecurity = new PtzSecurityInfo();
            cameraInfo.CameraSecurity.PtzSecurity.ManualControl = GetSecurityValue(userRights, "ptz").Equals("yes", StringComparison.OrdinalIgnoreCase);
            cameraInfo.CameraSecurity.PtzSecurity.PresetControl = GetSecurityValue(userRights, "presets").Equals("yes", StringComparison.OrdinalIgnoreCase);
            cameraInfo.CameraSecurity.ManagePresets = GetSecurityValue(userRights, "managepresets").Equals("yes", StringComparison.OrdinalIgnoreCase);
            cameraInfo.CameraSecurity.ManagePatrollingProfiles = GetSecurityValue(userRights, "managepatrollingprofiles").Equals("yes", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns the inner text of the first child element with exactly this name, or an empty
        /// string when the node or that child is missing, so callers can compare with yes without
        /// null checks.
        /// </summary>
        private static string GetSecurityValue(XmlNode securityNode, string item)
        {
            if (securityNode == null)
                return "";

            if (securityNode[item] != null)
                return securityNode[item].InnerText;

            return "";
        }

        /// <summary>
        /// ptzjoystick is read first because it decides for pan, tilt and zoom whether speed and
        /// start are set. PTZ counts as enabled when any axis has a value other than none, or
        /// rectangle or center support reads yes.
        /// </summary>
        private static void FillCapabilities(CameraInfo cameraInfo, XmlNode cameraNode)
        {
            cameraInfo.PtzSettings = new PtzInfo();

            bool speedSupport = false;
            List<CapabilityInfo> capList = new List<CapabilityInfo>();

            // Ptz Settings
            if (cameraNode["ptz"] != null)
            {
                XmlElement ptzelem = cameraNode["ptz"]["ptzjoystick"];
                if (ptzelem != null)
                    speedSupport = ptzelem.InnerText.Equals("yes", StringComparison.OrdinalIgnoreCase);
                ptzelem = cameraNode["ptz"]["ptzrectangle"];
                if (ptzelem != null)
                    cameraInfo.PtzSettings.IsPtzCenterAndZoomToRectangleSupported = ptzelem.InnerText.Equals("yes", StringComparison.OrdinalIgnoreCase);
                ptzelem = cameraNode["ptz"]["ptzcenter"];
                if (ptzelem != null)
                    cameraInfo.PtzSettings.IsCenterOnPositionInViewSupported = ptzelem.InnerText.Equals("yes", StringComparison.OrdinalIgnoreCase);

                ptzelem = cameraNode["ptz"]["pan"];
                // An axis whose value is none in any case adds no capability; any other value adds
                // one, even when ReadSupportTypes recognises none of its flags.
                if (ptzelem != null && !ptzelem.InnerText.Equals("none", StringComparison.OrdinalIgnoreCase))
                {
                    CapabilityInfo capability = new CapabilityInfo();
                    capability.Name = "pan";
                    ReadSupportTypes(capability, ptzelem.InnerText, speedSupport);
                    capList.Add(capability);
                }
                ptzelem = cameraNode["ptz"]["tilt"];
                if (ptzelem != null && !ptzelem.InnerText.Equals("none", StringComparison.OrdinalIgnoreCase))
                {
                    CapabilityInfo capability = new CapabilityInfo();
                    capability.Name = "tilt";
                    ReadSupportTypes(capability, ptzelem.InnerText, speedSupport);
                    capList.Add(capability);
                }
                ptzelem = cameraNode["ptz"]["zoom"];
                if (ptzelem != null && !ptzelem.InnerText.Equals("none", StringComparison.OrdinalIgnoreCase))
                {
                    CapabilityInfo capability = new CapabilityInfo();
                    capability.Name = "zoom";
                    ReadSupportTypes(capability, ptzelem.InnerText, speedSupport);
                    capList.Add(capability);
                }
                ptzelem = cameraNode["ptz"]["editpreset"];
                if (ptzelem != null)
                    cameraInfo.PtzSettings.EditPreset = ptzelem.InnerText.Equals("yes", StringComparison.OrdinalIgnoreCase);
            }
            if (capList.Count > 0 || cameraInfo.PtzSettings.IsPtzCenterAndZoomToRectangleSupported || cameraInfo.PtzSettings.IsCenterOnPositionInViewSupported)
                cameraInfo.PtzSettings.PtzEnabled = true;
            cameraInfo.PtzSettings.Capabilities = capList.ToArray();

            // BrowsableStream is changed only when browsable/streamable exists, otherwise it keeps
            // the value CameraInfo starts with.
            if (cameraNode["browsable"] != null)
            {
                XmlElement streamable = cameraNode["browsable"]["streamable"];
                if (streamable != null)
                    cameraInfo.BrowsableStream = streamable.InnerText.Equals("yes", StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Resets all six flags, then matches the exact, case-sensitive type text. Every listed
        /// value containing absolute sets both Absolute and Relative; relative alone sets Relative
        /// only. Speed and Start need joystick support and a matched type, so
        /// relative+absolute+speed with ptzjoystick yes gives Absolute, Relative, Speed and Start,
        /// while an unmatched value such as Absolute leaves all six false.
        /// </summary>
        private static void ReadSupportTypes(CapabilityInfo capabilityInfo, string type, bool speedSupport)
        {
            capabilityInfo.Absolute = false;
            capabilityInfo.Relative = false;
            capabilityInfo.Start = false;
            capabilityInfo.Stop = false;
            capabilityInfo.Speed = false;
            capabilityInfo.Automatic = false;

            bool noneFound = true;

            switch (type)
            {
                //accepted Values( absolute | relative | absolute+speed | relative+absolute | relative+absolute+speed )
                case "absolute":
                case "absolute+speed":
                case "relative+absolute":
                case "relative+absolute+speed":
                    {
                        capabilityInfo.Absolute = true;
                        capabilityInfo.Relative = true;
                        noneFound = false;
                        break;
                    }
                case "relative":
                    {
                        capabilityInfo.Relative = true;
                        noneFound = false;
                        break;
                    }
            }

            if (speedSupport && !noneFound)
            {
                capabilityInfo.Speed = true;
                capabilityInfo.Start = true;
            }
        }

        /// <summary>
        /// Every camera receives an IpixInfo with default values; nothing from the camera element
        /// is read for it.
        /// </summary>
        private static void FillIpixInfo(CameraInfo cameraInfo)
        {
            // If it has no IPIX settings it should still be a IpixInfo
            // This is because only Cameraxp really uses IPIX and it is not configured by MeltaLio, but instead from the tray menu
            cameraInfo.IpixSettings = new IpixInfo();
        }

        /// <summary>
        /// The lens is enabled only when panoramiclens exists and its enabled child reads yes; type
        /// and cameramount children must then exist too. Unknown types map to generic and unknown
        /// mounts to ceiling, but the lens-profile object is created only when the raw type text
        /// matches one of the two known names, so an unrecognised type leaves it unset.
        /// </summary>
        private static void FillPanoramicLensInfo(CameraInfo cameraInfo, XmlNode cameraNode)
        {
            cameraInfo.PanoramicLensSettings = new PanoramicLensInfo();
            XmlNode panoramicLens = cameraNode.SelectSingleNode("panoramiclens");
            if (panoramicLens != null && panoramicLens["enabled"].InnerText.Equals("yes", StringComparison.OrdinalIgnoreCase))
            {
                cameraInfo.PanoramicLensSettings.PanoramicLensEnabled = true;
                string type = panoramicLens["type"].InnerText;
                if (type.Equals("generic", StringComparison.OrdinalIgnoreCase))
                    cameraInfo.PanoramicLensSettings.PanoramicLensType = "generic";
                else if (type.Equals("immervision", StringComparison.OrdinalIgnoreCase))
                    cameraInfo.PanoramicLensSettings.PanoramicLensType = "immervision";
                else
                    cameraInfo.PanoramicLensSettings.PanoramicLensType = "generic";

                string mount = panoramicLens["cameramount"].InnerText;
                if (mount.Equals("ceiling", StringComparison.OrdinalIgnoreCase))
                    cameraInfo.PanoramicLensSettings.CameraMount = "ceiling";
                else if (mount.Equals("wall", StringComparison.OrdinalIgnoreCase))
                    cameraInfo.PanoramicLensSettings.CameraMount = "wall";
                else if (mount.Equals("ground", StringComparison.OrdinalIgnoreCase))
                    cameraInfo.PanoramicLensSettings.CameraMount = "ground";
                else
                    cameraInfo.PanoramicLensSettings.CameraMount = "ceiling";

                // The generic type gets a profile object with all three fields set to empty
                // strings.
                if (type.Equals("generic", StringComparison.OrdinalIgnoreCase))
                {
                    cameraInfo.PanoramicLensSettings.ImmerVision = new ImmerVisionInfo();
                    cameraInfo.PanoramicLensSettings.ImmerVision.LensProfileRpl = string.Empty;
                    cameraInfo.PanoramicLensSettings.ImmerVision.LensProfileName = string.Empty;
                    cameraInfo.PanoramicLensSettings.ImmerVision.LensProfileData = string.Empty;
                }
                else if (type.Equals("immervision", StringComparison.OrdinalIgnoreCase))
                {
                    cameraInfo.PanoramicLensSettings.ImmerVision = new ImmerVisionInfo();

                    // For the second known type, each profile field is copied only when its
                    // element under lensprofile exists and otherwise keeps its default.
                    XmlNode rpl = panoramicLens.SelectSingleNode("immervision/lensprofile/rpl");
                    if (rpl != null)
                        cameraInfo.PanoramicLensSettings.ImmerVision.LensProfileRpl = rpl.InnerText;

                    XmlNode name = panoramicLens.SelectSingleNode("immervision/lensprofile/name");
                    if (name != null)
                        cameraInfo.PanoramicLensSettings.ImmerVision.LensProfileName = name.InnerText;

                    XmlNode data = panoramicLens.SelectSingleNode("immervision/lensprofile/data");
                    if (data != null)
                        cameraInfo.PanoramicLensSettings.ImmerVision.LensProfileData = data.InnerText;
                }
            }
        }

        /// <summary>
        /// Each child node of presets, not only elements, becomes a preset named by its inner text;
        /// a camera without a presets element throws.
        /// </summary>
        private static void FillPresetInfo(CameraInfo cameraInfo, XmlNode cameraNode)
        {
            List<PresetInfo> presets = new List<PresetInfo>();
            foreach (XmlNode presetNode in cameraNode["presets"].ChildNodes)
            {
                PresetInfo preset = new PresetInfo();
                preset.Name = presetNode.InnerText;
                presets.Add(preset);
            }
            // When called after FillCapabilities, PtzSettings is already set and only its Presets
            // are replaced.
            if (cameraInfo.PtzSettings == null)
                cameraInfo.PtzSettings = new PtzInfo();

            cameraInfo.PtzSettings.Presets = presets.ToArray();
        }
    }
}
