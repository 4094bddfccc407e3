/*
 * Turns the server's configuration response, an XML document rooted at methodresponse with one
 * engine element per recorder, into a ConfigurationInfo proxy object. ConvertSystemXmlToProxy is
 * the single entry point. It creates an empty proxy and passes it, with the same document, through
 * a fixed series of readers and group generators, and each of them walks the engine list again and
 * writes one part of the proxy. Most steps build their entries from the XML first and then append
 * whatever the proxy property already held. Per-camera user rights in the XML decide which events,
 * outputs and inputs appear, and helper methods fill each recorder's cameras, audio devices,
 * outputs and inputs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Linq;

using VideoOS.ICPSyvenexDriver.Proxies.Server;

namespace VideoOS.ICPSyvenexDriver.Configuration
{
    /// <summary>
    /// Every method is static and works only on the proxy and document passed in, so calls share no
    /// state beyond the proxy object they fill in place.
    /// </summary>
    internal static class DataConvert
    {
        /// <summary>
        /// Expects engines under /methodresponse/engines. An engine missing its guid element, name
        /// attribute, hostname or port, or a camera missing its userrights/events element, makes
        /// the conversion throw. A document with no engines yields empty arrays apart from any
        /// top-level device mappings, and leaves every application access flag true.
        /// </summary>
        public static ConfigurationInfo ConvertSystemXmlToProxy(XmlDocument serverConfig)
        {
            // ServerOptions is fixed to an empty array, and nothing in the document is read into
            // it.
            ConfigurationInfo proxy = new ConfigurationInfo
            {
                ServerOptions = new ServerOption[0]
            };

            //Read central server options
            ReadApplicationSecurity(proxy, serverConfig);
            // Event types come from manual camera events plus manual or generic global events,
            // while alert types take every event; the group generators below organise the same
            // guids by engine and by camera.
            ReadEventTypes(proxy, serverConfig);
            ReadAlertTypes(proxy, serverConfig);

            //Read Recorder Information including  Cameras,Outputs and Inputs
            ReadRecorders(proxy, serverConfig);

            //Read Device Mapping
            ReadDeviceMappings(proxy, serverConfig);

            // Matrix monitors are only taken from engines flagged as master.
            ReadMatrixMonitors(proxy, serverConfig);

            //Generate Device Group
            GenerateCameraGroups(proxy, serverConfig);
            // Output, event type and alert type groups nest one group per camera inside each
            // engine group, while camera, microphone and speaker groups list device guids directly
            // on the engine group.
            GenerateOutputGroups(proxy, serverConfig);
            GenerateMicrophoneGroups(proxy, serverConfig);
            GenerateSpeakerGroups(proxy, serverConfig);
            GenerateEventTypeGroups(proxy, serverConfig);
            GenerateAlertTypeGroups(proxy, serverConfig);

            // The returned object is the same instance every step above filled in place.
            return proxy;
        }

        /// <summary>
        /// Collects device pairs from two places: the devicemapping elements inside each engine,
        /// then those directly under methodresponse. A pair is kept only when both device1guid and
        /// device2guid are present, and a missing one drops the entry silently. Guid text that does
        /// not parse throws FormatException from the Guid constructor. Duplicate pairs are not
        /// merged, so a mapping listed both under an engine and at the top level appears twice.
        /// </summary>
        private static void ReadDeviceMappings(ConfigurationInfo proxy, XmlDocument serverConfig)
        {
            var deviceMapping = new List<DeviceMappingInfo>();
            XmlNodeList engineList = serverConfig.SelectNodes("/methodresponse/engines/engine");
            foreach (XmlNode engineNode in engineList)
            {
                XmlNodeList deviceList = engineNode.SelectNodes(@"devicemappings/devicemapping");
                foreach (XmlNode deviceNode in deviceList)
                {
                    // A fresh object per node, and it is only added once both guids are set, so a
                    // skipped node never leaves a half-filled entry in the list.
                    DeviceMappingInfo device = new DeviceMappingInfo();
                    var deviceData = deviceNode.SelectSingleNode(@"device1guid");
                    if (deviceData != null)
                    {
                        device.DeviceA = new Guid(deviceData.InnerText);
                        var deviceDataB = deviceNode.SelectSingleNode(@"device2guid");
                        if (deviceDataB != null)
                        {
                            device.DeviceB = new Guid(deviceDataB.InnerText);
                            deviceMapping.Add(device);
                        }
                    }
                }
            }
            // Mappings at the document root, outside any engine, are appended after all per-engine
            // mappings.
            XmlNodeList list = serverConfig.SelectNodes(@"/methodresponse/devicemappings/devicemapping");
            foreach (XmlNode node in list)
            {
                DeviceMappingInfo device = new DeviceMappingInfo();
                var deviceData = node.SelectSingleNode(@"device1guid");
                if (deviceData != null)
                {
                    device.DeviceA = new Guid(deviceData.InnerText);
                    var deviceDataB = node.SelectSingleNode(@"device2guid");
                    if (deviceDataB != null)
                    {
                        device.DeviceB = new Guid(deviceDataB.InnerText);
                        deviceMapping.Add(device);
                    }
                }
            }
            // Entries the proxy already held are placed after the new ones rather than replaced;
            // the other readers and generators follow the same pattern.
            if (proxy.DeviceMappings != null)
            {
                deviceMapping.AddRange(proxy.DeviceMappings);
            }
            proxy.DeviceMappings = deviceMapping.ToArray();
        }


        /// <summary>
        /// Reads matrix monitors only from master engines. The resulting entries keep engine and
        /// document order, followed by any monitors the proxy already held.
        /// </summary>
        private static void ReadMatrixMonitors(ConfigurationInfo proxy, XmlDocument serverConfig)
        {
            var matrixMonitors = new List<MatrixMonitorInfo>();
            XmlNodeList engineList = serverConfig.SelectNodes("/methodresponse/engines/engine");
            foreach (XmlNode engineNode in engineList)
            {
                XmlAttribute masterAttribute = engineNode.Attributes["master"];
                // The master attribute is compared with the current culture, ignoring case; a
                // missing attribute or any value other than yes skips the whole engine.
                if (masterAttribute == null || !masterAttribute.Value.Equals("yes", StringComparison.CurrentCultureIgnoreCase))
                {
                    continue;
                }
                XmlNodeList list = engineNode.SelectNodes(@"matrix/matrixmonitors/matrixmonitor");
                foreach (XmlNode monitorNode in list)
                {
                    MatrixMonitorInfo matrixMonitor = new MatrixMonitorInfo();
                    XmlAttribute matrixMonitorGuidAttribute = monitorNode.Attributes["guid"];
                    if (matrixMonitorGuidAttribute == null)
                    {
                        continue;
                    }
                    // Unlike most readers in this class, this one catches a guid that cannot be
                    // parsed and skips the monitor, so FormatException or OverflowException does
                    // not end the whole conversion.
                    try
                    {
                        matrixMonitor.MatrixMonitorId = new Guid(matrixMonitorGuidAttribute.InnerText);
                    }
                    catch (FormatException)
                    {
                        continue;
                    }
                    catch (OverflowException)
                    {
                        continue;
                    }
                    // The name check runs after the guid is parsed, so a monitor with a valid guid
                    // but no name element is still dropped.
                    XmlNode matrixMonitorNameNode = monitorNode.SelectSingleNode(@"name");
                    if (matrixMonitorNameNode == null)
                    {
                        continue;
                    }
                    matrixMonitor.DisplayName = matrixMonitorNameNode.InnerText;
                    matrixMonitors.Add(matrixMonitor);
                }
            }
            if (proxy.MatrixMonitors != null)
            {
                matrixMonitors.AddRange(proxy.MatrixMonitors);
            }
            proxy.MatrixMonitors = matrixMonitors.ToArray();
        }

        /// <summary>
        /// Builds one flat camera group per engine. The group id is the engine's guid element and
        /// its name is the engine's name attribute, so the group shares its id with the
        /// RecorderInfo built for the same engine. Every camera is listed, with no user-rights
        /// check, and the group has no sub-groups.
        /// </summary>
        private static void GenerateCameraGroups(ConfigurationInfo proxy, XmlDocument serverConfig)
        {
            var groups = new List<CameraGroupInfo>();
            XmlNodeList engines = serverConfig.SelectNodes("/methodresponse/engines/engine");
            foreach (XmlNode engine in engines)
            {
                CameraGroupInfo node = new CameraGroupInfo();
                // engine["guid"] returns the first child element named guid and is null when there
                // is none, in which case reading InnerText throws.
                node.GroupId = new Guid(engine["guid"].InnerText);
                node.Name = engine.Attributes["name"].Value;
                node.Description = string.Empty;

                List<Guid> clist = new List<Guid>();
                XmlNodeList list = engine.SelectNodes("cameras/camera");
                foreach (XmlNode cameraNode in list)
                {
                    // A camera without a guid element throws here, because the element indexer
                    // returns null.
                    clist.Add(new Guid(cameraNode["guid"].InnerText));
                }
                node.CameraGroups = new CameraGroupInfo[0];
                node.Cameras = clist.ToArray();
                groups.Add(node);
            }

            if (proxy.CameraGroups != null)
            {
                groups.AddRange(proxy.CameraGroups);
            }
            proxy.CameraGroups = groups.ToArray();
        }

        /// <summary>
        /// Builds a two-level tree per engine. The engine group holds no outputs itself; it holds
        /// one sub-group per camera whose rights allow outputs, and each sub-group lists that
        /// camera's output guids. Example: cameras C1 (outputs right yes, outputs O1 and O2) and C2
        /// (outputs right no) yield one engine group whose OutputGroups holds a single C1 group
        /// with Outputs [O1, O2].
        /// </summary>
        private static void GenerateOutputGroups(ConfigurationInfo proxy, XmlDocument serverConfig)
        {
            var engineOutputGroups = new List<OutputGroupInfo>();
            XmlNodeList engines = serverConfig.SelectNodes("/methodresponse/engines/engine");
            foreach (XmlNode engine in engines)
            {
                OutputGroupInfo outputGroup = new OutputGroupInfo();
                outputGroup.GroupId = new Guid(engine["guid"].InnerText);
                outputGroup.Name = engine.Attributes["name"].Value;
                outputGroup.Description = string.Empty;

                var outputGroups = new List<OutputGroupInfo>();
                XmlNodeList list = engine.SelectNodes("cameras/camera");
                foreach (XmlNode cameraNode in list)
                {
                    // The camera sub-group is created before the rights test and is simply
                    // discarded when access is denied.
                    var cameraOutputGroup = new OutputGroupInfo();
                    cameraOutputGroup.GroupId = new Guid(cameraNode["guid"].InnerText);
                    cameraOutputGroup.Name = cameraNode.Attributes["cameraid"].Value;
                    cameraOutputGroup.Description = string.Empty;

                    XmlNode userRights = cameraNode.SelectSingleNode("userrights");
                    // This test compares the exact text, so only lowercase yes grants access here,
                    // while FillRecorderInfo compares the same flag ignoring case. A camera with
                    // no userrights element or no outputs child throws at this point.
                    if (userRights["outputs"].InnerText != "yes")
                    {
                        continue;// No access
                    }
                    List<Guid> outputList = new List<Guid>();
                    XmlNodeList outputs = cameraNode.SelectNodes("outputs/output");
                    foreach (XmlNode outputNode in outputs)
                    {
                        // An output with an empty guid attribute is skipped, while a missing guid
                        // attribute throws, since the attribute indexer then returns null.
                        if (!string.IsNullOrEmpty(outputNode.Attributes["guid"].Value))
                        {
                            outputList.Add(new Guid(outputNode.Attributes["guid"].Value));
                        }
                    }
                    cameraOutputGroup.Outputs = outputList.ToArray();
                    cameraOutputGroup.OutputGroups = new OutputGroupInfo[0];
                    outputGroups.Add(cameraOutputGroup);
                }
                // Sub-groups keep camera document order, and cameras without output rights leave
                // no empty placeholder.
                outputGroup.OutputGroups = outputGroups.ToArray();
                outputGroup.Outputs = new Guid[0];
                engineOutputGroups.Add(outputGroup);
            }

            if (proxy.OutputGroups != null)
            {
                engineOutputGroups.AddRange(proxy.OutputGroups);
            }
            proxy.OutputGroups = engineOutputGroups.ToArray();
        }

        /// <summary>
        /// Builds one flat group per engine listing the guid of every audiodevice element, without
        /// any rights check; FillRecorderInfo turns the same elements into MicrophoneInfo entries.
        /// </summary>
        private static void GenerateMicrophoneGroups(ConfigurationInfo proxy, XmlDocument serverConfig)
        {
            var engineMicrophoneGroups = new List<MicrophoneGroupInfo>();
            XmlNodeList engines = serverConfig.SelectNodes("/methodresponse/engines/engine");
            foreach (XmlNode engine in engines)
            {
                MicrophoneGroupInfo microphoneGroup = new MicrophoneGroupInfo();
                microphoneGroup.GroupId = new Guid(engine["guid"].InnerText);
                microphoneGroup.Name = engine.Attributes["name"].Value;
                microphoneGroup.Description = string.Empty;

                var microphoneList = new List<Guid>();
                XmlNodeList audioDevices = engine.SelectNodes("audiodevices/audiodevice");
                foreach (XmlNode audioDeviceNode in audioDevices)
                {
                    microphoneList.Add(new Guid(audioDeviceNode["guid"].InnerText));
                }

                microphoneGroup.MicrophoneGroups = new MicrophoneGroupInfo[0];
                microphoneGroup.Microphones = microphoneList.ToArray();
                engineMicrophoneGroups.Add(microphoneGroup);
            }

            if (proxy.MicrophoneGroups != null)
            {
                engineMicrophoneGroups.AddRange(proxy.MicrophoneGroups);
            }
            proxy.MicrophoneGroups = engineMicrophoneGroups.ToArray();
        }

        /// <summary>
        /// Mirrors the microphone groups for speakerdevice elements: one flat group per engine
        /// holding the speaker guids in document order, with no rights check.
        /// </summary>
        private static void GenerateSpeakerGroups(ConfigurationInfo proxy, XmlDocument serverConfig)
        {
            var engineSpeakerGroups = new List<SpeakerGroupInfo>();
            XmlNodeList engines = serverConfig.SelectNodes("/methodresponse/engines/engine");
            foreach (XmlNode engine in engines)
            {
                SpeakerGroupInfo speakerGroup = new SpeakerGroupInfo();
                speakerGroup.GroupId = new Guid(engine["guid"].InnerText);
                speakerGroup.Name = engine.Attributes["name"].Value;
                speakerGroup.Description = string.Empty;

                var outputList = new List<Guid>();
                XmlNodeList speakerDevices = engine.SelectNodes("speakerdevices/speakerdevice");
                foreach (XmlNode speakerDeviceNode in speakerDevices)
                {
                    outputList.Add(new Guid(speakerDeviceNode["guid"].InnerText));
                }

                speakerGroup.SpeakerGroups = new SpeakerGroupInfo[0];
                speakerGroup.Speakers = outputList.ToArray();
                engineSpeakerGroups.Add(speakerGroup);
            }

            if (proxy.SpeakerGroups != null)
            {
                engineSpeakerGroups.AddRange(proxy.SpeakerGroups);
            }
            proxy.SpeakerGroups = engineSpeakerGroups.ToArray();
        }

        /// <summary>
        /// For each engine, nests one sub-group per camera that has events rights, holding only
        /// that camera's manual events. The engine's manual global events go directly on the engine
        /// group. Generic global events, which ReadEventTypes accepts as event types, are not
        /// placed in any group here.
        /// </summary>
        private static void GenerateEventTypeGroups(ConfigurationInfo proxy, XmlDocument serverConfig)
        {
            var engineEventTypeGroups = new List<EventTypeGroupInfo>();
            XmlNodeList engines = serverConfig.SelectNodes("/methodresponse/engines/engine");
            foreach (XmlNode engine in engines)
            {
                EventTypeGroupInfo eventTypeGroup = new EventTypeGroupInfo();
                eventTypeGroup.GroupId = new Guid(engine["guid"].InnerText);
                eventTypeGroup.Name = engine.Attributes["name"].Value;
                eventTypeGroup.Description = string.Empty;

                var eventTypeGroups = new List<EventTypeGroupInfo>();
                XmlNodeList cameraEvents = engine.SelectNodes("cameras/camera");
                foreach (XmlNode cameraEventNode in cameraEvents)
                {
                    var cameraEventTypeGroup = new EventTypeGroupInfo();
                    cameraEventTypeGroup.GroupId = new Guid(cameraEventNode["guid"].InnerText);
                    cameraEventTypeGroup.Name = cameraEventNode.Attributes["cameraid"].Value;
                    cameraEventTypeGroup.Description = string.Empty;

                    var userRights = cameraEventNode.SelectSingleNode("userrights");
                    // The same exact, case-sensitive yes test as in the output groups; a camera
                    // lacking userrights/events throws.
                    if (userRights["events"].InnerText != "yes")
                    {
                        continue;// No access
                    }
                    List<Guid> eventTypes = new List<Guid>();
                    XmlNodeList events = cameraEventNode.SelectNodes("events/event");
                    foreach (XmlNode eventNode in events)
                    {
                        // The type is matched ignoring case, so Manual and MANUAL both count.
                        // Events of other types appear only in the alert type groups.
                        if (string.Compare(eventNode.Attributes["type"].Value, "manual", StringComparison.OrdinalIgnoreCase) == 0 &&
                            !string.IsNullOrEmpty(eventNode.Attributes["guid"].Value))
                        {
                            eventTypes.Add(new Guid(eventNode.Attributes["guid"].Value));
                        }
                    }
                    cameraEventTypeGroup.EventTypes = eventTypes.ToArray();
                    cameraEventTypeGroup.EventTypeGroups = new EventTypeGroupInfo[0];
                    eventTypeGroups.Add(cameraEventTypeGroup);
                }
                // Camera sub-groups are assigned before the global events are read, so the engine
                // group ends up with camera sub-groups plus its own manual global event types.
                eventTypeGroup.EventTypeGroups = eventTypeGroups.ToArray();
                var globalEventTypes = new List<Guid>();
                XmlNodeList globalEvents = engine.SelectNodes("globalevents/event");
                foreach (XmlNode eventNode in globalEvents)
                {
                    // A manual global event with an empty guid attribute is skipped, as in the
                    // per-camera list above.
                    if (string.Compare(eventNode.Attributes["type"].Value, "manual", StringComparison.OrdinalIgnoreCase) == 0
                        && !string.IsNullOrEmpty(eventNode.Attributes["guid"].Value))
                    {
                        globalEventTypes.Add(new Guid(eventNode.Attributes["guid"].Value));
                    }
                }
                eventTypeGroup.EventTypes = globalEventTypes.ToArray();
                engineEventTypeGroups.Add(eventTypeGroup);
            }

            if (proxy.EventTypeGroups != null)
            {
                engineEventTypeGroups.AddRange(proxy.EventTypeGroups);
            }
            proxy.EventTypeGroups = engineEventTypeGroups.ToArray();
        }

        /// <summary>
        /// For each engine, builds an engine group whose own AlertTypes are the global events
        /// without a parent. Its sub-groups are first one group per run of parented global events,
        /// then one group per camera with events rights. Unlike the event type groups, events of
        /// every type attribute are taken, not only manual ones.
        /// </summary>
        private static void GenerateAlertTypeGroups(ConfigurationInfo proxy, XmlDocument serverConfig)
        {
            var engineAlertTypeGroups = new List<AlertTypeGroupInfo>();
            XmlNodeList engines = serverConfig.SelectNodes("/methodresponse/engines/engine");
            foreach (XmlNode engine in engines)
            {
                AlertTypeGroupInfo alertTypeGroup = new AlertTypeGroupInfo();
                alertTypeGroup.GroupId = new Guid(engine["guid"].InnerText);
                alertTypeGroup.Name = engine.Attributes["name"].Value;
                alertTypeGroup.Description = string.Empty;

                var unGroupedAlertTypes = new List<Guid>();
                var alertTypeGroups = new List<AlertTypeGroupInfo>();
                // The group being filled and its guid list carry across loop iterations. Together
                // they form the open run, which is flushed when the parent name changes or the
                // loop ends.
                AlertTypeGroupInfo tmpAlertTypeGroup = null;
                List<Guid> alertGroup = null;
                XmlNodeList globalEvents = engine.SelectNodes("globalevents/event");
                foreach (XmlNode eventNode in globalEvents)
                {
                    // Events with an empty guid are ignored in both the grouped and the ungrouped
                    // paths, and a missing guid attribute throws.
                    if (string.IsNullOrEmpty(eventNode.Attributes["guid"].Value))
                    {
                        continue;
                    }
                    var parentNode = eventNode.Attributes["parent"];
                    var parentGuidNode = eventNode.Attributes["parentguid"];
                    // An event needs both the parent and the parentguid attributes to be grouped;
                    // with only one of them it is treated as ungrouped.
                    if (parentNode != null && parentGuidNode != null)
                    {
                        if (tmpAlertTypeGroup != null)
                        {
                            // Runs are split by consecutive parent names, compared ordinally and
                            // case-sensitively, not merged by parent. Example: global events
                            // A(parent P1), B(no parent), C(P1), D(P2), E(P1) give sub-groups
                            // P1[A, C], P2[D], P1[E] and ungrouped [B]. B does not close the P1
                            // run, but D does, so P1 appears twice with the same GroupId.
                            if (!string.Equals(tmpAlertTypeGroup.Name, parentNode.Value))
                            {
                                tmpAlertTypeGroup.AlertTypes = alertGroup.ToArray();
                                tmpAlertTypeGroup.AlertTypeGroups = new AlertTypeGroupInfo[0];
                                alertTypeGroups.Add(tmpAlertTypeGroup);
                                tmpAlertTypeGroup = null;
                                alertGroup = null;
                            }
                        }
                        if (tmpAlertTypeGroup == null)
                        {
                            tmpAlertTypeGroup = new AlertTypeGroupInfo();
                            // The group id comes from the first event of the run; a later event in
                            // the same run with a different parentguid does not change it.
                            tmpAlertTypeGroup.GroupId = new Guid(parentGuidNode.Value);
                            tmpAlertTypeGroup.Name = parentNode.Value;
                            tmpAlertTypeGroup.Description = string.Empty;
                            alertGroup = new List<Guid>();
                        }
                        alertGroup.Add(new Guid(eventNode.Attributes["guid"].Value));
                    }
                    else
                    {
                        unGroupedAlertTypes.Add(new Guid(eventNode.Attributes["guid"].Value));
                    }
                }
                // Flushes the last open run, because the loop only closes a run when a later
                // parent name differs.
                if (tmpAlertTypeGroup != null)
                {
                    tmpAlertTypeGroup.AlertTypes = alertGroup.ToArray();
                    tmpAlertTypeGroup.AlertTypeGroups = new AlertTypeGroupInfo[0];
                    alertTypeGroups.Add(tmpAlertTypeGroup);
                }
                alertTypeGroup.AlertTypes = unGroupedAlertTypes.ToArray();

                // Camera sub-groups are added after all parent runs, so AlertTypeGroups lists
                // parent runs first and cameras second.
                XmlNodeList cameraEvents = engine.SelectNodes("cameras/camera");
                foreach (XmlNode cameraEventNode in cameraEvents)
                {
                    var cameraEventAlertTypeGroup = new AlertTypeGroupInfo();
                    cameraEventAlertTypeGroup.GroupId = new Guid(cameraEventNode["guid"].InnerText);
                    cameraEventAlertTypeGroup.Name = cameraEventNode.Attributes["cameraid"].Value;
                    cameraEventAlertTypeGroup.Description = string.Empty;

                    var userRights = cameraEventNode.SelectSingleNode("userrights");
                    if (userRights["events"].InnerText != "yes")
                    {
                        continue;// No access
                    }
                    List<Guid> alertTypes = new List<Guid>();
                    XmlNodeList events = cameraEventNode.SelectNodes("events/event");
                    foreach (XmlNode eventNode in events)
                    {
                        // Every event of a permitted camera is included, whatever its type
                        // attribute; only empty guids are skipped.
                        if (!string.IsNullOrEmpty(eventNode.Attributes["guid"].Value))
                        {
                            alertTypes.Add(new Guid(eventNode.Attributes["guid"].Value));
                        }
                    }
                    cameraEventAlertTypeGroup.AlertTypes = alertTypes.ToArray();
                    cameraEventAlertTypeGroup.AlertTypeGroups = new AlertTypeGroupInfo[0];
                    alertTypeGroups.Add(cameraEventAlertTypeGroup);
                }
                alertTypeGroup.AlertTypeGroups = alertTypeGroups.ToArray();
                engineAlertTypeGroups.Add(alertTypeGroup);
            }

            if (proxy.AlertTypeGroups != null)
            {
                engineAlertTypeGroups.AddRange(proxy.AlertTypeGroups);
            }
            proxy.AlertTypeGroups = engineAlertTypeGroups.ToArray();
        }

        /// <summary>
        /// The three Smart Client flags start true. Any engine whose matching userrights element
        /// exists with text other than exactly yes clears the flag, so every engine that states a
        /// right must grant it. Example: engine 1 has viewlive yes and engine 2 has viewlive no,
        /// and neither has viewsetup; the result is Live false and Setup true. An engine missing an
        /// element leaves that flag unaffected.
        /// </summary>
        private static void ReadApplicationSecurity(ConfigurationInfo proxy, XmlDocument serverConfig)
        {
            bool liveEnabled = true;
            bool browseEnabled = true;
            bool setupEnabled = true;

            XmlNodeList engines = serverConfig.SelectNodes("/methodresponse/engines/engine");
            foreach (XmlNode engineNode in engines)
            {
                XmlNode userRights = engineNode.SelectSingleNode("userrights/viewlive");
                if (userRights != null)
                {
                    if (userRights.InnerText != "yes")
                        liveEnabled = false;
                }
                userRights = engineNode.SelectSingleNode("userrights/viewbrowse");
                if (userRights != null)
                {
                    if (userRights.InnerText != "yes")
                        browseEnabled = false;
                }
                userRights = engineNode.SelectSingleNode("userrights/viewsetup");
                if (userRights != null)
                {
                    if (userRights.InnerText != "yes")
                        setupEnabled = false;
                }
            }

            // The computed flags are only applied when the proxy has no ApplicationAccess yet;
            // otherwise the existing value is left untouched and the flags are discarded.
            if (proxy.ApplicationAccess == null)
            {
                proxy.ApplicationAccess = new ApplicationSecurityInfo();
                proxy.ApplicationAccess.SmartClientSecurity = new SmartClientSecurityInfo();
                proxy.ApplicationAccess.SmartClientSecurity.SmartClientLive = liveEnabled;
                proxy.ApplicationAccess.SmartClientSecurity.SmartClientBrowse = browseEnabled;
                proxy.ApplicationAccess.SmartClientSecurity.SmartClientSetup = setupEnabled;
            }
        }

        /// <summary>
        /// Collects event types from the manual events of cameras whose events right is exactly
        /// yes, and from the manual or generic global events of every engine. Each name comes from
        /// the event element's text.
        /// </summary>
        private static void ReadEventTypes(ConfigurationInfo proxy, XmlDocument serverConfig)
        {
            var eventTypes = new List<EventTypeInfo>();

            XmlNodeList engines = serverConfig.SelectNodes("/methodresponse/engines/engine");
            foreach (XmlNode engineNode in engines)
            {
                XmlNodeList cameras = engineNode.SelectNodes("cameras/camera");
                foreach (XmlNode cameraNode in cameras)
                {
                    var userRights = cameraNode.SelectSingleNode("userrights");
                    if (userRights["events"].InnerText != "yes")
                    {
                        continue;// No access
                    }
                    XmlNodeList events = cameraNode.SelectNodes("events/event");
                    foreach (XmlNode eventNode in events)
                    {
                        if (string.Compare(eventNode.Attributes["type"].Value, "manual", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            if (!string.IsNullOrEmpty(eventNode.Attributes["guid"].Value))
                            {
                                var eventTypeId = new Guid(eventNode.Attributes["guid"].Value);
                                // Camera events are de-duplicated by guid against everything
                                // collected so far, including global events of earlier engines.
                                // The same manual event seen on several cameras therefore yields
                                // one entry, named by its first occurrence.
                                if (!eventTypes.Exists(e => e.EventTypeId == eventTypeId))
                                {
                                    EventTypeInfo eventType = new EventTypeInfo();
                                    eventType.EventTypeId = eventTypeId;
                                    eventType.Name = eventNode.InnerText;
                                    eventTypes.Add(eventType);
                                }
                            }
                        }

                    }
                }
                // Global events are added without the duplicate check, so a global guid already
                // present, or repeated across engines, appears more than once.
                XmlNodeList events2 = engineNode.SelectNodes("globalevents/event");
                foreach (XmlNode eventNode in events2)
                {
                    if ((string.Compare(eventNode.Attributes["type"].Value, "manual", StringComparison.OrdinalIgnoreCase) == 0 ||
                        string.Compare(eventNode.Attributes["type"].Value, "generic", StringComparison.OrdinalIgnoreCase) == 0)
                        && !string.IsNullOrEmpty(eventNode.Attributes["guid"].Value))
                    {
                        EventTypeInfo eventType = new EventTypeInfo();
                        eventType.EventTypeId = new Guid(eventNode.Attributes["guid"].Value);
                        eventType.Name = eventNode.InnerText;
                        // Only global event types get an explicit empty description; camera event
                        // types leave Description unset here.
                        eventType.Description = string.Empty;
                        eventTypes.Add(eventType);
                    }
                }
            }

            if (proxy.EventTypes != null)
            {
                eventTypes.AddRange(proxy.EventTypes);
            }
            proxy.EventTypes = eventTypes.ToArray();
        }

        /// <summary>
        /// Every event of a camera with events rights becomes an alert type, whatever its type
        /// attribute, and so does every global event. No de-duplication is done, so an event listed
        /// on two cameras appears twice.
        /// </summary>
        private static void ReadAlertTypes(ConfigurationInfo proxy, XmlDocument serverConfig)
        {
            var alertTypes = new List<AlertTypeInfo>();

            XmlNodeList engines = serverConfig.SelectNodes("/methodresponse/engines/engine");
            foreach (XmlNode engineNode in engines)
            {
                XmlNodeList cameras = engineNode.SelectNodes("cameras/camera");
                foreach (XmlNode cameraNode in cameras)
                {
                    var userRights = cameraNode.SelectSingleNode("userrights");
                    if (userRights["events"].InnerText != "yes")
                    {
                        continue;// No access
                    }
                    XmlNodeList events = cameraNode.SelectNodes("events/event");
                    foreach (XmlNode eventNode in events)
                    {
                        if (!string.IsNullOrEmpty(eventNode.Attributes["guid"].Value))
                        {
                            AlertTypeInfo alertType = new AlertTypeInfo();
                            alertType.AlertTypeId = new Guid(eventNode.Attributes["guid"].Value);
                            alertType.Name = eventNode.InnerText;
                            alertTypes.Add(alertType);
                        }
                    }
                }
                // Global events skip the empty-guid test used for camera events, so each one must
                // carry a guid attribute that parses.
                XmlNodeList globalEvents = engineNode.SelectNodes("globalevents/event");
                foreach (XmlNode globalEventNode in globalEvents)
                {
                    AlertTypeInfo alertType = new AlertTypeInfo();
                    alertType.AlertTypeId = new Guid(globalEventNode.Attributes["guid"].Value);
                    alertType.Name = globalEventNode.InnerText;
                    alertType.Description = string.Empty;
                    alertTypes.Add(alertType);
                }
            }

            if (proxy.AlertTypes != null)
            {
                alertTypes.AddRange(proxy.AlertTypes);
            }
            proxy.AlertTypes = alertTypes.ToArray();
        }

        /// <summary>
        /// Builds one RecorderInfo per engine and moves the master engine's recorder to the front
        /// of the list. Each engine needs a guid element, a name attribute, and hostname and port
        /// elements. The defaultrecordingtimeseconds element and the xmlencoding and lastmodified
        /// attributes are optional.
        /// </summary>
        private static void ReadRecorders(ConfigurationInfo proxy, XmlDocument serverConfig)
        {
            RecorderInfo masterRecorder = null;
            var recorders = new List<RecorderInfo>();
            XmlNodeList engines = serverConfig.SelectNodes("/methodresponse/engines/engine");
            foreach (XmlNode engineNode in engines)
            {
                RecorderInfo recorder = new RecorderInfo();
                recorder.RecorderId = new Guid(engineNode["guid"].InnerText);
                recorder.Name = engineNode.Attributes["name"].Value;
                // The hostname text is used as given and must be valid as a URI host for the
                // UriBuilder below.
                recorder.HostName = engineNode["hostname"].InnerText;
                XmlAttribute attribute = engineNode.Attributes["master"];
                if (attribute != null)
                {
                    if (attribute.InnerText.Equals("yes", StringComparison.OrdinalIgnoreCase))
                    {
                        // If several engines are flagged master, the last one wins, and only that
                        // recorder is moved to the front.
                        masterRecorder = recorder;
                    }
                }
                // The port is parsed with the invariant culture, and non-numeric text throws
                // FormatException.
                int port = Convert.ToInt32(engineNode["port"].InnerText, CultureInfo.InvariantCulture);
                recorder.WebServerUri = new UriBuilder("http", recorder.HostName, port).Uri.AbsoluteUri;

                recorder.DefaultRecordingTimeSeconds = 0;
                var recordingTimeNode = engineNode["defaultrecordingtimeseconds"];
                if (recordingTimeNode != null)
                {
                    recorder.DefaultRecordingTimeSeconds = Convert.ToInt32(recordingTimeNode.InnerText, CultureInfo.InvariantCulture);
                }

                attribute = engineNode.Attributes["xmlencoding"];
                if (attribute != null)
                {
                    recorder.XmlEncoding = attribute.InnerText;
                }
                else
                {
                    recorder.XmlEncoding = string.Empty;
                }
                XmlAttribute modifyingAttribute = engineNode.Attributes["lastmodified"];
                if (modifyingAttribute != null)
                {
                    // Parsed with the invariant culture; without the attribute the value is stored
                    // as DateTime.MinValue.
                    recorder.LastModified = DateTime.Parse(modifyingAttribute.InnerText, CultureInfo.InvariantCulture);
                }
                else
                {
                    recorder.LastModified = DateTime.MinValue;
                }

                // Devices are filled after RecorderId is set, because every device copies its
                // RecorderId from the recorder.
                FillRecorderInfo(recorder, engineNode);
                recorders.Add(recorder);
            }

            // Remove then Insert keeps the other recorders in document order: engines E1, E2
            // (master) and E3 become E2, E1, E3.
            if (masterRecorder != null)
            {
                recorders.Remove(masterRecorder);
                recorders.Insert(0, masterRecorder);
            }

            if (proxy.Recorders != null)
            {
                recorders.AddRange(proxy.Recorders);
            }
            proxy.Recorders = recorders.ToArray();
        }

        /// <summary>
        /// Fills the five device arrays of one recorder from its engine node. Microphones, speakers
        /// and cameras map one to one from their elements. Outputs and inputs are derived from each
        /// camera's outputs and events children and de-duplicated by guid within this recorder, so
        /// an output shared by two cameras is listed once, with the name from the first camera.
        /// </summary>
        private static void FillRecorderInfo(RecorderInfo recorderInfo, XmlNode engineNode)
        {
            var cameras = new List<CameraInfo>();
            var outputs = new List<OutputInfo>();
            var inputs = new List<InputInfo>();
            var microphones = new List<MicrophoneInfo>();
            var speakers = new List<SpeakerInfo>();

            XmlNodeList audioNodes = engineNode.SelectNodes(@"audiodevices/audiodevice");
            foreach (XmlNode audioNode in audioNodes)
            {
                MicrophoneInfo microphone = new MicrophoneInfo();
                microphone.DeviceId = new Guid(audioNode["guid"].InnerText);
                microphone.RecorderId = recorderInfo.RecorderId;
                // Audio devices need a displayname element, whereas cameras are named by their
                // cameraid attribute.
                microphone.Name = audioNode["displayname"].InnerText;
                microphone.MulticastEnabled = false;
                // Multicast is on only when the attribute is present and equals yes ignoring case;
                // any other value leaves it false.
                XmlAttribute attribute = audioNode.Attributes["multicast"];
                if (attribute != null)
                {
                    if (attribute.InnerText.Equals("yes", StringComparison.OrdinalIgnoreCase))
                    {
                        microphone.MulticastEnabled = true;
                    }
                }

                FillAudioSecurity(microphone, audioNode);
                microphones.Add(microphone);
            }
            XmlNodeList speakerNodes = engineNode.SelectNodes(@"speakerdevices/speakerdevice");
            foreach (XmlNode speakerNode in speakerNodes)
            {
                SpeakerInfo speaker = new SpeakerInfo();
                speaker.DeviceId = new Guid(speakerNode["guid"].InnerText);
                speaker.RecorderId = recorderInfo.RecorderId;
                speaker.Name = speakerNode["displayname"].InnerText;
                speaker.MulticastEnabled = false;
                XmlAttribute attribute = speakerNode.Attributes["multicast"];
                if (attribute != null)
                {
                    if (attribute.InnerText.Equals("yes", StringComparison.OrdinalIgnoreCase))
                    {
                        speaker.MulticastEnabled = true;
                    }
                }

                FillSpeakerSecurity(speaker, speakerNode);
                speakers.Add(speaker);
            }

            XmlNodeList cameraNodes = engineNode.SelectNodes(@"cameras/camera");
            foreach (XmlNode cameraNode in cameraNodes)
            {
                CameraInfo camera = new CameraInfo();
                camera.DeviceId = new Guid(cameraNode["guid"].InnerText);
                camera.RecorderId = recorderInfo.RecorderId;
                camera.Name = cameraNode.Attributes["cameraid"].Value;
                XmlNode maxFpsNode = cameraNode.SelectSingleNode("maxfps");
                if (maxFpsNode != null)
                {
                    // Parsed with the invariant number format, so 12.5 is read as 12.5 whatever
                    // the machine's culture.
                    camera.MaxFPS = Double.Parse(maxFpsNode.InnerText, NumberFormatInfo.InvariantInfo);
                }
                else
                {
                    //Set default value in case missing old server
                    camera.MaxFPS = 30.0;
                }
                XmlNode shortCutNode = cameraNode.SelectSingleNode("shortcut");
                if (shortCutNode != null)
                {
                    camera.Shortcut = shortCutNode.InnerText;
                }
                camera.Description = string.Empty;
                camera.MulticastEnabled = false;
                XmlAttribute attribute = cameraNode.Attributes["multicast"];
                if (attribute != null)
                {
                    if (attribute.InnerText.Equals("yes", StringComparison.OrdinalIgnoreCase))
                    {
                        camera.MulticastEnabled = true;
                    }
                }

                // FillCapabilities must run before FillPresetInfo, because it replaces PtzSettings
                // with a new PtzInfo and would discard presets filled earlier.
                FillCameraSecurity(camera, cameraNode);
                FillCapabilities(camera, cameraNode);
                FillIpixInfo(camera);
                FillPanoramicLensInfo(camera, cameraNode);
                FillPresetInfo(camera, cameraNode);
                cameras.Add(camera);

                // Outputs
                XmlNode userRights = cameraNode.SelectSingleNode("userrights");
                // Here the rights test ignores case, and GetSecurityValue returns an empty string
                // when userrights or its child is missing, so such a camera contributes no outputs
                // instead of throwing.
                if (string.Compare(GetSecurityValue(userRights, "outputs"), "yes", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    XmlNodeList outputNodes = cameraNode.SelectNodes(@"outputs/output");
                    foreach (XmlNode outputNode in outputNodes)
                    {
                        if (!string.IsNullOrEmpty(outputNode.Attributes["guid"].Value))
                        {
                            Guid outputId = new Guid(outputNode.Attributes["guid"].Value);
                            if (!outputs.Exists(o => o.DeviceId == outputId))
                            {
                                OutputInfo output = new OutputInfo();
                                output.OutputSecurity = new OutputSecurityInfo();
                                // Every derived output is granted Activate, since it only appears
                                // when the camera's outputs right is yes.
                                output.OutputSecurity.Activate = true;
                                output.DeviceId = outputId;
                                output.RecorderId = recorderInfo.RecorderId;
                                output.Name = outputNode.InnerText;
                                outputs.Add(output);
                            }
                        }
                    }
                }

                if (String.Compare(GetSecurityValue(userRights, "events"), "yes", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    XmlNodeList eventNodes = cameraNode.SelectNodes(@"events/event");
                    foreach (XmlNode eventNode in eventNodes)
                    {
                        // Only events typed Alert, ignoring case, become inputs; manual and other
                        // events do not.
                        if (!string.IsNullOrEmpty(eventNode.Attributes["guid"].Value) &&
                            string.Compare(eventNode.Attributes["type"].Value, "Alert", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            Guid inputId = new Guid(eventNode.Attributes["guid"].Value);
                            if (!inputs.Exists(i => i.DeviceId == inputId))
                            {
                                InputInfo input = new InputInfo();
                                input.InputSecurity = new InputSecurityInfo();
                                input.InputSecurity.ReadInput = true;
                                input.DeviceId = inputId;
                                input.RecorderId = recorderInfo.RecorderId;
                                input.Name = eventNode.InnerText;
                                inputs.Add(input);
                            }
                        }
                    }
                }
            }

            recorderInfo.Cameras = cameras.ToArray();
            recorderInfo.Outputs = outputs.ToArray();
            recorderInfo.Inputs = inputs.ToArray();
            recorderInfo.Microphones = microphones.ToArray();
            recorderInfo.Speakers = speakers.ToArray();
        }

        /// <summary>
        /// Each flag is true only when the userrights child text equals yes ignoring case; a
        /// missing userrights element or child yields false through GetSecurityValue.
        /// </summary>
        private static void FillAudioSecurity(MicrophoneInfo microphoneInfo, XmlNode audioNode)
        {
            XmlNode userRights = audioNode.SelectSingleNode("userrights");
            microphoneInfo.MicrophoneSecurity = new MicrophoneSecurityInfo();
            microphoneInfo.MicrophoneSecurity.Live = (string.Compare(GetSecurityValue(userRights, "live"), "yes", StringComparison.OrdinalIgnoreCase) == 0);
            microphoneInfo.MicrophoneSecurity.Browse = (string.Compare(GetSecurityValue(userRights, "browse"), "yes", StringComparison.OrdinalIgnoreCase) == 0);
        }

        /// <summary>
        /// Uses the same yes test as the microphone rights, with an additional speak flag.
        /// </summary>
        private static void FillSpeakerSecurity(SpeakerInfo speakerInfo, XmlNode audioNode)
        {
            XmlNode userRights = audioNode.SelectSingleNode("userrights");
            speakerInfo.SpeakerSecurity = new SpeakerSecurityInfo();
            speakerInfo.SpeakerSecurity.Live = (string.Compare(GetSecurityValue(userRights, "live"), "yes", StringComparison.OrdinalIgnoreCase) == 0);
            speakerInfo.SpeakerSecurity.Browse = (string.Compare(GetSecurityValue(userRights, "browse"), "yes", StringComparison.OrdinalIgnoreCase) == 0);
            speakerInfo.SpeakerSecurity.Speak = (string.Compare(GetSecurityValue(userRights, "speak"), "yes", StringComparison.OrdinalIgnoreCase) == 0);
        }

        /// <summary>
        /// Maps each camera userrights child to one flag with the same yes test; the ptz and
        /// presets rights go into a nested PtzSecurityInfo.
        /// </summary>
        private static void FillCameraSecurity(CameraInfo cameraInfo, XmlNode cameraNode)
        {
            XmlNode userRights = cameraNode.SelectSingleNode("userrights");
            cameraInfo.CameraSecurity = new CameraSecurityInfo();
            cameraInfo.CameraSecurity.Live = string.Compare(GetSecurityValue(userRights, "live"), "yes", StringComparison.OrdinalIgnoreCase) == 0;
            cameraInfo.CameraSecurity.Browse = string.Compare(GetSecurityValue(userRights, "browse"), "yes", StringComparison.OrdinalIgnoreCase) == 0;
            cameraInfo.CameraSecurity.ExportAvi = string.Compare(GetSecurityValue(userRights, "aviexport"), "yes", StringComparison.OrdinalIgnoreCase) == 0;
            cameraInfo.CameraSecurity.ExportJpeg = string.Compare(GetSecurityValue(userRights, "jpegexport"), "yes", StringComparison.OrdinalIgnoreCase) == 0;
            cameraInfo.CameraSecurity.ExportDatabase = string.Compare(GetSecurityValue(userRights, "databaseexport"), "yes", StringComparison.OrdinalIgnoreCase) == 0;
            cameraInfo.CameraSecurity.SmartSearch = string.Compare(GetSecurityValue(userRights, "smartsearch"), "yes", StringComparison.OrdinalIgnoreCase) == 0;
            cameraInfo.CameraSecurity.GetSequences = string.Compare(GetSecurityValue(userRights, "sequences"), "yes", StringComparison.OrdinalIgnoreCase) == 0;
            cameraInfo.CameraSecurity.StartRecording = false;
            // startrecording is read directly rather than through GetSecurityValue; when the
            // element is absent, the false set just above stays.
            XmlElement startRecording = userRights["startrecording"];
            if (startRecording != null)
            {
                cameraInfo.CameraSecurity.StartRecording = string.Compare(startRecording.InnerText, "yes", StringComparison.OrdinalIgnoreCase) == 0;
            }

            cameraInfo.CameraSecurity.PtzSecurity = new PtzSecurityInfo();
            cameraInfo.CameraSecurity.PtzSecurity.ManualControl = string.Compare(GetSecurityValue(userRights, "ptz"), "yes", StringComparison.OrdinalIgnoreCase) == 0;
            cameraInfo.CameraSecurity.PtzSecurity.PresetControl = string.Compare(GetSecurityValue(userRights, "presets"), "yes", StringComparison.OrdinalIgnoreCase) == 0;

            cameraInfo.CameraSecurity.ManagePresets = string.Compare(GetSecurityValue(userRights, "managepresets"), "yes", StringComparison.OrdinalIgnoreCase) == 0;
            cameraInfo.CameraSecurity.ManagePatrollingProfiles = string.Compare(GetSecurityValue(userRights, "managepatrollingprofiles"), "yes", StringComparison.OrdinalIgnoreCase) == 0;
        }

        /// <summary>
        /// Returns the text of the first child element named item, or an empty string when the node
        /// or that child is missing, so callers comparing the result to yes treat anything absent
        /// as denied.
        /// </summary>
        private static string GetSecurityValue(XmlNode securityNode, string item)
        {
            if (securityNode == null)
            {
                return "";
            }
            var tmpNode = securityNode[item];
            return tmpNode != null ? tmpNode.InnerText : "";
        }

        // Used to fill PTZ info
        private static void FillCapabilities(CameraInfo cameraInfo, XmlNode cameraNode)
        {
            // PtzSettings is replaced with a new object on each call, so anything set on it before
            // this call is lost.
            cameraInfo.PtzSettings = new PtzInfo();

            bool ptzSpeedSupport = false;
            var capabilities = new List<CapabilityInfo>();
            if (cameraNode["ptz"] != null)
            {
                // The presence of ptzjoystick alone marks diagonal movement as supported, whatever
                // its text. Its text being yes is what enables speed control for pan, tilt and
                // zoom below.
                XmlElement ptzSpeed = cameraNode["ptz"]["ptzjoystick"];
                if (ptzSpeed != null)
                {
                    ptzSpeedSupport = ptzSpeed.InnerText.Equals("yes", StringComparison.OrdinalIgnoreCase);
                    cameraInfo.PtzSettings.IsPtzDiagonalSupported = true;
                }
                XmlElement ptzRectangle = cameraNode["ptz"]["ptzrectangle"];
                if (ptzRectangle != null)
                {
                    cameraInfo.PtzSettings.IsPtzCenterAndZoomToRectangleSupported = ptzRectangle.InnerText.Equals("yes", StringComparison.OrdinalIgnoreCase);
                }
                XmlElement ptzCenter = cameraNode["ptz"]["ptzcenter"];
                if (ptzCenter != null)
                {
                    cameraInfo.PtzSettings.IsCenterOnPositionInViewSupported = ptzCenter.InnerText.Equals("yes", StringComparison.OrdinalIgnoreCase);
                }

                XmlElement panNode = cameraNode["ptz"]["pan"];
                // An axis whose text is none, ignoring case, gets no capability entry. Any other
                // value adds one, even when ReadSupportTypes recognises none of its flags.
                if (panNode != null && !panNode.InnerText.Equals("none", StringComparison.OrdinalIgnoreCase))
                {
                    CapabilityInfo panCapability = new CapabilityInfo();
                    panCapability.Name = "pan";
                    ReadSupportTypes(panCapability, panNode.InnerText, ptzSpeedSupport);
                    capabilities.Add(panCapability);
                }
                XmlElement tiltNode = cameraNode["ptz"]["tilt"];
                if (tiltNode != null && !tiltNode.InnerText.Equals("none", StringComparison.OrdinalIgnoreCase))
                {
                    CapabilityInfo tiltCapability = new CapabilityInfo();
                    tiltCapability.Name = "tilt";
                    ReadSupportTypes(tiltCapability, tiltNode.InnerText, ptzSpeedSupport);
                    capabilities.Add(tiltCapability);
                }
                XmlElement zoomNode = cameraNode["ptz"]["zoom"];
                if (zoomNode != null && !zoomNode.InnerText.Equals("none", StringComparison.OrdinalIgnoreCase))
                {
                    CapabilityInfo zoomCapability = new CapabilityInfo();
                    zoomCapability.Name = "zoom";
                    ReadSupportTypes(zoomCapability, zoomNode.InnerText, ptzSpeedSupport);
                    capabilities.Add(zoomCapability);
                }
                XmlElement editPreset = cameraNode["ptz"]["editpreset"];
                if (editPreset != null)
                {
                    cameraInfo.PtzSettings.EditPreset = editPreset.InnerText.Equals("yes", StringComparison.OrdinalIgnoreCase);
                }
            }

            // PTZ counts as enabled, with home support, when any axis capability exists or
            // rectangle or center-on-position is supported. Diagonal support or preset editing
            // alone does not enable it.
            if (capabilities.Count > 0 || cameraInfo.PtzSettings.IsPtzCenterAndZoomToRectangleSupported || cameraInfo.PtzSettings.IsCenterOnPositionInViewSupported)
            {
                cameraInfo.PtzSettings.PtzEnabled = true;
                cameraInfo.PtzSettings.IsPtzHomeSupported = true;
            }
            cameraInfo.PtzSettings.Capabilities = capabilities.ToArray();
            // BrowsableStream is only set when browsable/streamable exists; otherwise it is left
            // unchanged.
            if (cameraNode["browsable"] != null)
            {
                XmlElement streamable = cameraNode["browsable"]["streamable"];
                if (streamable != null)
                {
                    cameraInfo.BrowsableStream = streamable.InnerText.Equals("yes", StringComparison.OrdinalIgnoreCase);
                }
            }
        }

        /// <summary>
        /// Resets every flag and then sets them from the axis text, matched exactly and
        /// case-sensitively. absolute sets Absolute and Relative, relative sets only Relative, and
        /// with joystick speed support either one also gets Speed and Start. Any other text leaves
        /// all flags false. Example: absolute with speed support gives Absolute, Relative, Speed
        /// and Start true, and Stop and Automatic false.
        /// </summary>
        private static void ReadSupportTypes(CapabilityInfo capabilityInfo, string type, bool speedSupport)
        {
            capabilityInfo.Absolute = false;
            capabilityInfo.Relative = false;
            capabilityInfo.Start = false;
            capabilityInfo.Stop = false;
            capabilityInfo.Speed = false;
            capabilityInfo.Automatic = false;

            bool stepType = true;
            switch (type)
            {
                case "absolute":
                    capabilityInfo.Absolute = true;
                    capabilityInfo.Relative = true;
                    stepType = false;
                    break;
                case "relative":
                    capabilityInfo.Relative = true;
                    stepType = false;
                    break;
            }

            // Speed and Start are only offered for a recognised absolute or relative axis.
            if (speedSupport && !stepType)
            {
                capabilityInfo.Speed = true;
                capabilityInfo.Start = true;
            }
        }

        /// <summary>
        /// Sets an empty IpixInfo so that IpixSettings is not null; nothing is read from the XML.
        /// </summary>
        private static void FillIpixInfo(CameraInfo cameraInfo)
        {
            cameraInfo.IpixSettings = new IpixInfo();
        }

        /// <summary>
        /// A new PanoramicLensInfo is attached on each call. It is only filled when a panoramiclens
        /// element exists with enabled equal to yes, ignoring case. The enabled, type and
        /// cameramount children must then all be present, or reading their text throws.
        /// </summary>
        private static void FillPanoramicLensInfo(CameraInfo cameraInfo, XmlNode cameraNode)
        {
            cameraInfo.PanoramicLensSettings = new PanoramicLensInfo();
            var panoramicLensNode = cameraNode.SelectSingleNode("panoramiclens");
            if (panoramicLensNode != null)
            {
                if (String.Compare(panoramicLensNode["enabled"].InnerText, "yes", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    cameraInfo.PanoramicLensSettings.PanoramicLensEnabled = true;
                    string type = panoramicLensNode["type"].InnerText;
                    // An unknown lens type is reported as generic, and an unknown mount falls back
                    // to ceiling below.
                    if (String.Compare(type, "generic", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        cameraInfo.PanoramicLensSettings.PanoramicLensType = "generic";
                    }
                    else if (String.Compare(type, "immervision", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        cameraInfo.PanoramicLensSettings.PanoramicLensType = "immervision";
                    }
                    else
                    {
                        cameraInfo.PanoramicLensSettings.PanoramicLensType = "generic";
                    }

                    string mount = panoramicLensNode["cameramount"].InnerText;
                    if (String.Compare(mount, "ceiling", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        cameraInfo.PanoramicLensSettings.CameraMount = "ceiling";
                    }
                    else if (String.Compare(mount, "wall", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        cameraInfo.PanoramicLensSettings.CameraMount = "wall";
                    }
                    else if (String.Compare(mount, "ground", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        cameraInfo.PanoramicLensSettings.CameraMount = "ground";
                    }
                    else
                    {
                        cameraInfo.PanoramicLensSettings.CameraMount = "ceiling";
                    }

                    // This second test uses the raw type text, so only the two recognised names
                    // create an ImmerVision object; a type reported as generic through the
                    // fallback above leaves ImmerVision unset.
                    if (String.Compare(type, "generic", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        cameraInfo.PanoramicLensSettings.ImmerVision = new ImmerVisionInfo();
                        cameraInfo.PanoramicLensSettings.ImmerVision.LensProfileRpl = string.Empty;
                        cameraInfo.PanoramicLensSettings.ImmerVision.LensProfileName = string.Empty;
                        cameraInfo.PanoramicLensSettings.ImmerVision.LensProfileData = string.Empty;
                    }
                    else if (String.Compare(type, "immervision", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // Each lens profile field is copied only if its node exists; missing ones
                        // keep whatever the new ImmerVisionInfo holds.
                        cameraInfo.PanoramicLensSettings.ImmerVision = new ImmerVisionInfo();
                        var rplNode = panoramicLensNode.SelectSingleNode("immervision/lensprofile/rpl");
                        if (rplNode != null)
                        {
                            cameraInfo.PanoramicLensSettings.ImmerVision.LensProfileRpl = rplNode.InnerText;
                        }
                        var nameNode = panoramicLensNode.SelectSingleNode("immervision/lensprofile/name");
                        if (nameNode != null)
                        {
                            cameraInfo.PanoramicLensSettings.ImmerVision.LensProfileName = nameNode.InnerText;
                        }
                        var dataNode = panoramicLensNode.SelectSingleNode("immervision/lensprofile/data");
                        if (dataNode != null)
                        {
                            cameraInfo.PanoramicLensSettings.ImmerVision.LensProfileData = dataNode.InnerText;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Every child node of "presets" becomes a preset named by its text, in document order. A
        /// camera node without a presets element gets an empty preset list.
        /// </summary>
        private static void FillPresetInfo(CameraInfo cameraInfo, XmlNode cameraNode)
        {
            var presets = new List<PresetInfo>();
            XmlNode presetsNode = cameraNode["presets"];
            if (presetsNode != null)
            foreach (XmlNode presetNode in presetsNode.ChildNodes)
            {
                PresetInfo preset = new PresetInfo();
                preset.Name = presetNode.InnerText;
                presets.Add(preset);
            }
            // FillRecorderInfo calls FillCapabilities first, so PtzSettings is normally already
            // set there; this guard keeps the method usable when it is not.
            if (cameraInfo.PtzSettings == null)
            {
                cameraInfo.PtzSettings = new PtzInfo();
            }
            cameraInfo.PtzSettings.Presets = presets.ToArray();
        }
    }
}
