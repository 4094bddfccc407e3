/*
 * Fetches XML descriptions from recording servers over HTTP and copies what they list into the
 * event server's cache and database. GetEngineInfo, GetSystemInfo and GetAllSystemInfo build a
 * request URL, load the reply through DoGetImageServerDocument, and turn engine nodes into
 * EngineInfo or SystemInfoEngine objects. AddDevices walks one engine node and stores its cameras,
 * outputs, camera events, microphones, speakers and global events, linking related devices and
 * optionally writing per-device access lists made by CreateXMLIDList. AddUsers and
 * AddNetworkService store users and their rights, and the Network Service account gets its own
 * user entry and fixed ID.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Security;
using System.Security.Principal;
using System.Text;
using System.Xml;
using System.Reactive.Linq;
using VideoOS.Event.Server.Communication.Data;
using VideoOS.Event.Server.DB.UserAndDeviceRightDbHandlers;
using VideoOS.Event.Server.Items;
using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.Event.Server.Utils;
using VideoOS.Platform;

using InternalSID = VideoOS.EventServer.Common.Domain.UserValidation.InternalSID;
namespace VideoOS.Event.Server.Communication.Enterprise
{
    /// <summary>
    /// Has no instance fields, so a new instance costs nothing, and GetSystemInfo and
    /// GetAllSystemInfo each create a fresh one to fetch their document. The static Network Service
    /// SID and ID tie AddDevices, AddUsers, AddNetworkService and IsNetworkService together.
    /// </summary>
    public class EnterpriseUtils
    {
        /// <summary>
        /// <see cref="SecurityIdentifier"/> for the Network Service account
        /// </summary>
        private static SecurityIdentifier networkServiceSID = new SecurityIdentifier(WellKnownSidType.NetworkServiceSid, null);

        /// <summary>
        /// Unique identifier for the Network Service account
        /// </summary>
        public static Guid NetworkServiceID = new Guid("C12CD59B-D0AE-4C06-9783-2178D33C3150");

        /// <summary>
        /// IDs structure the xml document with mparam from camera
        /// the mparam is something like: "etts:203.0.113.66:80:0:urn:Axis.com:PTZ:image-1/2.mjpg?proxy-connect=192.168.82.42,80,1,0,"
        /// therefore is decrypted using mparamDecrypt getting an output
        /// like this: "=etts:203.0.113.66:80:0:urn:Axis.com:PTZ:image-1/2.mjpg?proxy-connect=192.168.82.42,80,1,0,application/json"
        /// dependent on encoding. The following code gets the ipaddress and port (the one after ipaddress) from the mparam
        /// </summary>
        /// <param name="mparam"></param>
        /// <param name="ipAddress"></param>
        /// <param name="port"></param>
        /// <param name="channel"></param>
        private static void UnpackMparam(string mparam, out string ipAddress, out int port, out int channel)
        {
            // Every out value gets a default first, so a decrypted string with fewer than five
            // colon-separated parts returns an empty address, port 0 and channel 0.
            ipAddress = "";
            channel = 0;
            port = 0;

            Crypto mparamDecrypt = new Crypto();
            string decryptedOutput = mparamDecrypt.Decrypt(mparam, "");

            // Index 0 is the scheme-like prefix before the first colon; the host sits at index 1
            // and the numbers after it.
            string[] items = decryptedOutput.Split(new char[] { ':' });

            if (items.Length >= 5)
            {
                // The host is taken whenever there are at least five parts, even if the numeric
                // parts below fail to parse.
                ipAddress = items[1]; // ipaddress

                // With six or more parts and both numbers valid, they become port and channel:
                // "a:h:8080:3:b:c" gives port 8080 and channel 3. Otherwise the port is forced to
                // 80 and index 2 is read as a channel: "a:h:2:b:c" has only five parts, so port 80
                // and channel 2.
                if (items.Length < 6 || !int.TryParse(items[2], out port) || !int.TryParse(items[3], out channel)) // port, channel
                {
                    port = 80;
                    // This branch also runs when index 2 held a valid port but index 3 failed, so
                    // a port such as 8080 is reread as channel 8080 while the port becomes 80.
                    if (!int.TryParse(items[2], out channel))
                    {
                        channel = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a summary of one engine node and the flat list of every device and event ID under
        /// it. The order is cameras, each followed by its outputs and events, then microphones,
        /// speakers and global events. Camera, microphone and speaker IDs come from a child "guid"
        /// element, while outputs and events carry "guid" as an attribute. A missing element or
        /// attribute makes InnerText throw on null, and a malformed value makes Guid.Parse throw a
        /// FormatException.
        /// </summary>
        private SystemInfoEngine CreateSystemInfoResult(XmlNode engineNode)
        {
            List<Guid> deviceItemIds = new List<Guid>();
            // Walks the same paths AddDevices stores, so ItemIDs lists what a later AddDevices
            // call on this node would register, apart from slave servers.
            foreach (XmlNode cameraNode in engineNode.SelectNodes("cameras/camera"))
            {
                deviceItemIds.Add(Guid.Parse(cameraNode["guid"].InnerText));
                foreach (XmlNode outputNode in cameraNode.SelectNodes("outputs/output"))
                {
                    deviceItemIds.Add(Guid.Parse(outputNode.Attributes["guid"].InnerText));
                }
                foreach (XmlNode eventNode in cameraNode.SelectNodes("events/event"))
                {
                    deviceItemIds.Add(Guid.Parse(eventNode.Attributes["guid"].InnerText));
                }
            }
            foreach (XmlNode audioSenderNode in engineNode.SelectNodes("audiodevices/audiodevice"))
            {
                deviceItemIds.Add(Guid.Parse(audioSenderNode["guid"].InnerText));
            }
            foreach (XmlNode speakerNode in engineNode.SelectNodes("speakerdevices/speakerdevice"))
            {
                deviceItemIds.Add(Guid.Parse(speakerNode["guid"].InnerText));
            }
            foreach (XmlNode eventNode in engineNode.SelectNodes("globalevents/event"))
            {
                deviceItemIds.Add(Guid.Parse(eventNode.Attributes["guid"].InnerText));
            }

            // Master is true only for "yes" in any letter case. "servertype" is the one optional
            // attribute, defaulting to 0, and every other attribute read here must be present.
            SystemInfoEngine result = new SystemInfoEngine
            {
                Name = engineNode.Attributes["name"].InnerText,
                Version = engineNode.Attributes["version"].InnerText,
                ProductName = engineNode.Attributes["productname"].InnerText,
                ProductVersion = engineNode.Attributes["productversion"].InnerText,
                Master = engineNode.Attributes["master"].InnerText.ToLower(CultureInfo.InvariantCulture).Equals("yes"),
                LicenseKey = engineNode.Attributes["licensekey"].InnerText,
                ServerType = engineNode.Attributes["servertype"] == null ? 0 : Int32.Parse(engineNode.Attributes["servertype"].InnerText, CultureInfo.InvariantCulture),
                ID = Guid.Parse(engineNode["guid"].InnerText),
                ItemIDs = deviceItemIds.ToArray()
            };
            return result;
        }
        
        /// <summary>
        /// Reads engineinfo.xml from the host in the given address and maps the engine element to
        /// an EngineInfo. The request carries no credentials, unlike the systeminfo calls.
        /// </summary>
        public EngineInfo GetEngineInfo(Uri address)
        {
            UriBuilder baseaddress = new UriBuilder(address);
            // Setting Path on a UriBuilder replaces any path in the address, while scheme, host,
            // port and query stay as given.
            baseaddress.Path = "engineinfo.xml";
            HttpWebRequest http = (HttpWebRequest) HttpWebRequest.Create(baseaddress.Uri);
            // Parsing below assumes a document came back; DoGetImageServerDocument returns null
            // for a status other than 200.
            XmlDocument xmlResult = DoGetImageServerDocument(http);

            EngineInfo retVal = new EngineInfo();
            XmlNode engine = xmlResult.SelectSingleNode("/methodresponse/engineinfo/engine");
            retVal.Name = engine["name"].InnerText;
            retVal.ID = new Guid(engine["id"].InnerText);
            retVal.ServerStartTime = DateTime.Parse(engine["server-start-time"].InnerText, CultureInfo.InvariantCulture);
            XmlNode configupdated = engine["configuration-updated-time"];
            // The configuration time is optional, so its absence means the configuration counts as
            // updated at server start.
            if (configupdated != null)
                retVal.ConfigurationUpdatedTime = DateTime.Parse(configupdated.InnerText, CultureInfo.InvariantCulture);
            else
                retVal.ConfigurationUpdatedTime = retVal.ServerStartTime;
            // Compared case-insensitively; any value other than "yes" means false.
            retVal.MasterSlaveAllowed = engine["master-slave-allowed"].InnerText.ToLower(CultureInfo.InvariantCulture) == "yes";
            int type;
            // ServerType is only assigned when the text is an integer, so an empty or non-numeric
            // value leaves the EngineInfo default in place.
            if (Int32.TryParse(engine["server-type"].InnerText, out type))
                retVal.ServerType = type;
            return retVal;
        }

        /// <summary>
        /// Fetches systeminfo.xml and returns the summary of the engine whose guid equals
        /// targetEngine. When saveConfig is true, that engine's devices and the engine itself are
        /// also written to storage, without per-device rights, and the item and event cleanups run
        /// for it. It throws if the reply carries an error or no engine matches.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes")]
        public SystemInfoEngine GetSystemInfo(Uri address, ICredentials credentials, Guid targetEngine, 
            bool saveConfig, Guid[] recordingServerIds)
        {
            UriBuilder baseaddress = new UriBuilder(address);
            baseaddress.Path = "systeminfo.xml"; 
            // Sent with every systeminfo request, so the reply covers the queried server's engines
            // without separate slave detail.
            baseaddress.Query = "suppress-slave-info=yes";
            HttpWebRequest http = (HttpWebRequest) HttpWebRequest.Create(baseaddress.Uri);
            http.Credentials = credentials;
            EnterpriseUtils enterpriseUtils = new EnterpriseUtils();
            XmlDocument xmlResult = enterpriseUtils.DoGetImageServerDocument(http);

            // Any errorid element marks the whole reply as failed, and nothing is parsed or
            // stored.
            if (xmlResult.SelectSingleNode("/methodresponse/errorid") != null)
            {
                // unsalvageable error...
                string errorMessage = "Unknown error";
                // The result text becomes the exception message only if it has content; otherwise
                // the message stays "Unknown error".
                XmlNode node = xmlResult.SelectSingleNode("/methodresponse/result");
                if (node != null && node.HasChildNodes)
                {
                    errorMessage = node.InnerText;
                }
                throw new Exception(errorMessage);
            }

            SystemInfoEngine resultForTargetEngine = null;
            
            XmlNodeList engineNodes = xmlResult.SelectNodes("/methodresponse/engines/engine");
            // Every engine node is visited, so if several share the target guid, the last one's
            // summary is returned and saveConfig work runs for each.
            foreach (XmlNode engineNode in engineNodes)
            {
                Guid id = Guid.Parse(engineNode["guid"].InnerText);
                string name = engineNode.Attributes["name"].InnerText;

                if (id.Equals(targetEngine))
                {
                    resultForTargetEngine = CreateSystemInfoResult(engineNode);

                    if (saveConfig)
                    {
                        // One timestamp is taken once and passed to the device writes, the server
                        // item write and both cleanup calls, so they all carry the same change
                        // time.
                        DateTime nowUtc = DateTime.UtcNow;

                        // The false argument makes AddDevices use AddItem instead of
                        // AddItemWithRights, so no access lists are written. The returned ID set
                        // is not used here.
                        AddDevices(targetEngine, recordingServerIds, engineNode, false/* don't write rights */, nowUtc);
                        ItemHandler itemHandler = new ItemHandler();
                        // The engine is stored as an item of kind Server whose own ID is also its
                        // server ID.
                        itemHandler.AddItem(id, id, name, name, VideoOS.Platform.Kind.Server, nowUtc);
                        // The cleanups follow the device writes, so they run after this pass's
                        // items have been stamped with nowUtc.
                        itemHandler.ItemsCleanup(id, nowUtc);
                        itemHandler.EventsCleanup(id, nowUtc);
                    }
                }
            }
            // Reached with null when the document has no engine nodes or none whose guid equals
            // targetEngine.
            if (resultForTargetEngine == null)
                throw new Exception(string.Format(CultureInfo.InvariantCulture, "No engine found in systeminfo.xml matching id: {0}", targetEngine));
            return resultForTargetEngine;
        }

        /// <summary>
        /// Same request and error handling as GetSystemInfo, but it returns a summary for every
        /// engine node in document order and stores nothing. A reply with no engines gives an empty
        /// array.
        /// </summary>
        public virtual SystemInfoEngine[] GetAllSystemInfo(Uri address, ICredentials credentials)
        {
            UriBuilder baseaddress = new UriBuilder(address);
            baseaddress.Path = "systeminfo.xml";
            baseaddress.Query = "suppress-slave-info=yes";
            HttpWebRequest http = (HttpWebRequest)HttpWebRequest.Create(baseaddress.Uri);
            http.Credentials = credentials;
            EnterpriseUtils enterpriseUtils = new EnterpriseUtils();
            XmlDocument xmlResult = enterpriseUtils.DoGetImageServerDocument(http);

            if (xmlResult.SelectSingleNode("/methodresponse/errorid") != null)
            {
                // unsalvageable error...
                string errorMessage = "Unknown error";
                XmlNode node = xmlResult.SelectSingleNode("/methodresponse/result");
                if (node != null && node.HasChildNodes)
                {
                    errorMessage = node.InnerText;
                }
                throw new Exception(errorMessage);
            }

            List<SystemInfoEngine> results = new List<SystemInfoEngine>();
            XmlNodeList engineNodes = xmlResult.SelectNodes("/methodresponse/engines/engine");
            foreach (XmlNode engineNode in engineNodes)
            {
                results.Add(CreateSystemInfoResult(engineNode));
            }
            return results.ToArray();
        }

        /// <summary>
        /// Registers every device in one engine node with the server controller cache and the item
        /// database, and returns their IDs as strings. Cameras come first so their outputs and
        /// events can be linked to them; device mappings are then read so microphones and speakers
        /// can be attached to the devices they map to. With writeRights, each device gets an access
        /// list of its user guids plus NetworkServiceID. Slave server IDs are added to the result,
        /// and the HashSet drops duplicates.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.Xml.XmlNode")]
        public HashSet<string> AddDevices(Guid serverId, Guid[] slaveServerIds, XmlNode node, 
            bool writeRights, DateTime changeTimestamp)
        {
            // Checked up front because the slave list is only enumerated at the very end, after
            // all database writes.
            if (slaveServerIds == null)
                throw new ArgumentNullException("slaveServerIds");
            if (node == null)
                throw new ArgumentNullException("node");

            // One controller and one ItemHandler serve the whole pass; deviceIds collects the
            // result and deviceMappings is filled from the mapping nodes.
            ServerController controller = Server.Instance.getServerController();
            ItemHandler itemHandler = new ItemHandler();
            HashSet<string> deviceIds = new HashSet<string>();
            Dictionary<Guid, List<Guid>> deviceMappings = new Dictionary<Guid, List<Guid>>();
            
            // camera
            foreach (XmlNode cameraNode in node.SelectNodes("cameras/camera"))
            {
                // A fresh list per camera; its outputs and events reuse the same list through
                // accessIdsXml.
                List<Guid> accessIds = new List<Guid>();
                Guid cameraGuid = Guid.Parse(cameraNode["guid"].InnerText);
                string safeCameraName = cameraNode.Attributes["cameraid"].InnerText;
                string mparam = cameraNode["mparam"].InnerText;
                string ipAddress;
                int port;
                int channel;

                // Gives the host, port and channel that the cache entry below stores.
                UnpackMparam(mparam, out ipAddress, out port, out channel);

                // Without writeRights the list stays empty and only an empty Ids document is
                // produced.
                if (writeRights)
                {
                    // rights
                    foreach (XmlNode userNode in cameraNode.SelectNodes("userrights/user"))
                    {
                        accessIds.Add(Guid.Parse(userNode.Attributes["guid"].InnerText));
                    }
                    // Network Service is granted access to each device whenever rights are
                    // written, so it matches the user entry made by AddNetworkService.
                    accessIds.Add(NetworkServiceID);
                }

                // update cache
                BaseItem camera = controller.UpdateItem(serverId, cameraGuid, ItemType.Camera, 0, safeCameraName);
                camera.IpAddress = ipAddress;
                camera.PortAddress = port.ToString(CultureInfo.InvariantCulture);
                // The parsed channel counts from 1 and the stored one from 0: channel 3 becomes 2,
                // and 0 or a negative value becomes 0.
                camera.Channel = channel > 0 ? channel - 1 : 0;

                // ready to update the database
                camera.ClearRelatedItems();
                // Built once per camera and shared by the camera, its outputs and its events.
                string accessIdsXml = CreateXMLIDList(accessIds.ToArray());

                if (writeRights)
                {
                    itemHandler.AddItemWithRights(cameraGuid, serverId, 
                        safeCameraName, safeCameraName, VideoOS.Platform.Kind.Camera, accessIdsXml, changeTimestamp);
                }
                else
                {
                    itemHandler.AddItem(cameraGuid, serverId, 
                        safeCameraName, safeCameraName, VideoOS.Platform.Kind.Camera, changeTimestamp);
                }
                deviceIds.Add(cameraGuid.ToString());

                // outputs
                foreach (XmlNode outputNode in cameraNode.SelectNodes("outputs/output"))
                {
                    // The output ID is an attribute, while its display name is the element text.
                    Guid outputID = Guid.Parse(outputNode.Attributes["guid"].InnerText);
                    string outputName = outputNode.InnerText;
                    
                    BaseItem output = controller.UpdateItem(serverId, outputID, ItemType.Output, 0, outputName);
                    // The link goes both ways: the output points to its camera, and the camera
                    // lists the output. The camera's related list was emptied right after its
                    // cache update, so it ends up holding only this pass's outputs and events.
                    output.RelatedItemId = camera.Id;
                    camera.AddRelatedItem(outputID.ToString());

                    if (writeRights)
                    {
                        itemHandler.AddItemWithRights(outputID, serverId,
                            outputName, outputName, VideoOS.Platform.Kind.Output, accessIdsXml, changeTimestamp);
                    }
                    else
                    {
                        itemHandler.AddItem(outputID, serverId,
                            outputName, outputName, VideoOS.Platform.Kind.Output, changeTimestamp);
                    }
                    deviceIds.Add(outputID.ToString());
                }

                // camera events
                foreach (XmlNode cameraEventNode in cameraNode.SelectNodes("events/event"))
                {
                    Guid eventTypeId = Guid.Parse(cameraEventNode.Attributes["guid"].InnerText);
                    string type = cameraEventNode.Attributes["type"].InnerText;
                    string eventName = cameraEventNode.InnerText;
                    int eventInstanceId;
                    // The event type string gives both the item type and an instance number, and
                    // both go to the cache entry and the stored kind.
                    ItemType item = EnterpriseEventTypes.ConvertToItemType(type, out eventInstanceId);
                    // The stored kind depends on the item type and the instance number, so two
                    // events with the same type but different instances can get different kinds.
                    Guid kind = TypeConverter.GetKind(item, eventInstanceId);

                    // Unlike outputs, the element text is used as the event name and the guid
                    // attribute as its ID.
                    BaseItem cameraEvent = controller.UpdateItem(serverId, eventTypeId, item, 
                                                                    eventInstanceId, eventName);
                    cameraEvent.RelatedItemId = camera.Id;

                    if (writeRights)
                    {
                        itemHandler.AddItemWithRights(eventTypeId, serverId, 
                            eventName, eventName, kind, accessIdsXml, changeTimestamp);
                    }
                    else
                    {
                        itemHandler.AddItem(eventTypeId, serverId, eventName, eventName, kind, changeTimestamp);
                    }

                    // The camera lists the event only after the database write, unlike outputs,
                    // which are linked before it.
                    camera.AddRelatedItem(eventTypeId.ToString());
                    deviceIds.Add(eventTypeId.ToString());
                }
            }

            // retrieve mapped devices
            foreach (XmlNode mapNode in node.SelectNodes("devicemappings/devicemapping"))
            {
                // Each mapping pairs a first device with a second one; the first guid is the key
                // that microphones and speakers are looked up by below.
                Guid device1Guid = Guid.Parse(mapNode["device1guid"].InnerText);
                Guid device2Guid = Guid.Parse(mapNode["device2guid"].InnerText);

                List<Guid> mappedIds;
                // Several mappings for the same first device add to one list: two entries for one
                // microphone give a list of two targets.
                if (!deviceMappings.TryGetValue(device1Guid, out mappedIds))
                {
                    mappedIds = new List<Guid>();
                    deviceMappings.Add(device1Guid, mappedIds);
                }
                mappedIds.Add(device2Guid);
            }

            // audiodevice
            foreach (XmlNode audioSenderNode in node.SelectNodes("audiodevices/audiodevice"))
            {
                // Microphones follow the same rights pattern as cameras but have no IP, port or
                // channel.
                List<Guid> accessIds = new List<Guid>();
                Guid senderGuid = Guid.Parse(audioSenderNode["guid"].InnerText);

                string displayName = audioSenderNode["displayname"].InnerText;

                if (writeRights)
                {
                    // rights
                    foreach (XmlNode userNode in audioSenderNode.SelectNodes("userrights/user"))
                    {
                        accessIds.Add(Guid.Parse(userNode.Attributes["guid"].InnerText));
                    }
                    accessIds.Add(NetworkServiceID);
                }

                // update cache
                controller.UpdateItem(serverId, senderGuid, ItemType.Microphone, 0, displayName);

                // attach the sender to all mapped cameras
                if (deviceMappings.TryGetValue(senderGuid, out List<Guid> mappingIds))
                {
                    // Targets are looked up in the ItemStatus singleton rather than the
                    // controller; an ID it doesn't know returns null and is skipped, so a mapping
                    // to a missing device adds nothing.
                    foreach (Guid mappingGuid in mappingIds)
                    {
                        BaseItem mappedItem = ItemStatus.getInstance().Item(mappingGuid.ToString());
                        if (mappedItem != null)
                        {
                            mappedItem.AddRelatedItem(senderGuid.ToString());
                        }
                    }
                }

                // ready to update the database
                string accessIdsXml = CreateXMLIDList(accessIds.ToArray());

                // The microphone access list holds only the microphone's own users plus Network
                // Service, not those of the mapped devices.
                if (writeRights)
                {
                    itemHandler.AddItemWithRights(senderGuid, serverId,
                        displayName, displayName, VideoOS.Platform.Kind.Microphone, accessIdsXml, changeTimestamp);
                }
                else
                {
                    itemHandler.AddItem(senderGuid, serverId, 
                        displayName, displayName, VideoOS.Platform.Kind.Microphone, changeTimestamp);
                }
                deviceIds.Add(senderGuid.ToString());
            }

            // speakerdevice
            foreach (XmlNode speakerNode in node.SelectNodes("speakerdevices/speakerdevice"))
            {
                // Speakers are handled exactly like microphones, with their own cache type, stored
                // kind and mapping lookup.
                List<Guid> accessIds = new List<Guid>();
                Guid speakerGuid = Guid.Parse(speakerNode["guid"].InnerText);
                
                string displayName = speakerNode["displayname"].InnerText;

                if (writeRights)
                {
                    // rights
                    foreach (XmlNode userNode in speakerNode.SelectNodes("userrights/user"))
                    {
                        accessIds.Add(Guid.Parse(userNode.Attributes["guid"].InnerText));
                    }
                    accessIds.Add(NetworkServiceID);
                }

                // update cache
                controller.UpdateItem(serverId, speakerGuid, ItemType.Speaker, 0, displayName);

                // attach the speaker to all mapped cameras
                if (deviceMappings.TryGetValue(speakerGuid, out List<Guid> deviceIdList))
                {
                    // Each mapped device found in ItemStatus lists the speaker as related; unknown
                    // IDs are skipped.
                    foreach (Guid mappedGuid in deviceIdList)
                    {
                        BaseItem mappedItem = ItemStatus.getInstance().Item(mappedGuid.ToString());
                        if (mappedItem != null)
                        {
                            mappedItem.AddRelatedItem(speakerGuid.ToString());
                        }
                    }
                }
                
                // ready to update the database
                string accessIdsXml = CreateXMLIDList(accessIds.ToArray());

                if (writeRights)
                {
                    itemHandler.AddItemWithRights(speakerGuid, serverId,
                        displayName, displayName, VideoOS.Platform.Kind.Speaker, accessIdsXml, changeTimestamp);
                }
                else
                {
                    itemHandler.AddItem(speakerGuid, serverId, 
                        displayName, displayName, VideoOS.Platform.Kind.Speaker, changeTimestamp);
                }
                deviceIds.Add(speakerGuid.ToString());
            }
            
            // global events
            foreach (XmlNode globalEventNode in node.SelectNodes("globalevents/event"))
            {
                // Global events get no access list even when writeRights is true, since
                // AddGlobalEvent takes none.
                Guid eventTypeId = Guid.Parse(globalEventNode.Attributes["guid"].InnerText);
                string name = globalEventNode.InnerText;
                string type = globalEventNode.Attributes["type"].InnerText;
                int eventInstanceId;
                // The type string is converted twice: once into the stored event kind and once
                // into the cache item type and instance number.
                Guid eventKind = EnterpriseEventTypes.ConvertToGlobalEventType(type);
                ItemType item = EnterpriseEventTypes.ConvertToItemType(type, out eventInstanceId);
                controller.UpdateItem(serverId, eventTypeId, item, eventInstanceId, name);
                itemHandler.AddGlobalEvent(eventTypeId, serverId, name, eventKind, changeTimestamp);
                deviceIds.Add(eventTypeId.ToString());
            }

            // Slave server IDs are added last and count as devices in the returned set even though
            // nothing is stored for them here.
            foreach (Guid slaveServerId in slaveServerIds)
            {
                // slave servers are considered devices
                deviceIds.Add(slaveServerId.ToString());
            }

            // IDs use the default Guid string form, so callers comparing against these strings
            // must format their Guids the same way.
            return deviceIds;
        }

        /// <summary>
        /// Stores each "user" child of the node with its SID, its identity type and a rights
        /// document built from its user rights. A Network Service user is skipped because
        /// AddNetworkService stores that account under its fixed ID.
        /// </summary>
        public void AddUsers(Guid serverId, XmlNode node, DateTime changeTimestamp)
        {
            UserHandler userHandler = new UserHandler();

            foreach (XmlNode userNode in node.SelectNodes("user"))
            {
                // construct the rights as an XML document
                XmlDocument doc = new XmlDocument();

                // Guid, name, displayname and type are required child elements; a missing one
                // makes InnerText throw on null and stops the remaining users.
                Guid guid = Guid.Parse(userNode["guid"].InnerText);
                string username = userNode["name"].InnerText;
                string displayName = userNode["displayname"].InnerText;

                // the SID is overridden if it exists in the user node.
                string sid = InternalSID.CreateBasicUserInternalSid(username);
                // A sid element only replaces the default when it has content, so an empty sid
                // element keeps the SID built from the user name.
                XmlNode sidNode = userNode["sid"];
                if (sidNode != null && sidNode.HasChildNodes)
                {
                    sid = sidNode.InnerText;
                }

                // skip NETWORK SERVICE (causes a conflict)
                try
                {
                    // The constructor throws ArgumentException for text that isn't in SID format,
                    // such as a basic user's internal SID, and that user is then kept.
                    var securityIdentifier = new SecurityIdentifier(sid);
                    if (securityIdentifier != null && securityIdentifier.Equals(new SecurityIdentifier(WellKnownSidType.NetworkServiceSid, null)))
                    {
                        continue;
                    }
                }
                catch (ArgumentException)
                {
                    // not a valid SID; the user is added anyway
                }

                // type of user/group, eg. BasicUser, ADUser or ADGroup
                string type = userNode["type"].InnerText.ToUpperInvariant();
                // Type matching ignores case; any other type, or an empty one, maps to the
                // invalid-identity guid and the user is still stored.
                Guid userIdType;
                switch (type)
                {
                    case "BASICUSER": userIdType = UserIdTypeConstants.BasicUserGuid; break;
                    case "ADUSER": userIdType = UserIdTypeConstants.WindowsUserGuid; break;
                    case "ADGROUP": userIdType = UserIdTypeConstants.WindowsGroupGuid; break;
                    default: userIdType = UserIdTypeConstants.InvalidIdentityGuid; break;
                }

                // parse the user xml into a rights xml
                XmlElement element = doc.CreateElement("rights");
                // The rights document stays an empty "rights" element when the user has no rights
                // node or the node is empty.
                XmlNode rightsNode = userNode["userrights"];
                if (rightsNode != null && rightsNode.HasChildNodes)
                {
                    foreach (XmlNode rightsChildNode in rightsNode)
                    {
                        // Only rights set to "yes" in any case are kept, each as a propertyname
                        // element followed by a propertyvalue element of "1", all flat under
                        // rights. So view=yes, export=no gives a single name and value pair for
                        // view.
                        if (rightsChildNode.InnerText.ToUpperInvariant().Equals("YES"))
                        {
                            XmlElement nameNode = doc.CreateElement("propertyname");
                            nameNode.AppendChild(doc.CreateTextNode(rightsChildNode.LocalName));
                            element.AppendChild(nameNode);
                            XmlElement valueNode = doc.CreateElement("propertyvalue");
                            valueNode.AppendChild(doc.CreateTextNode("1"));
                            element.AppendChild(valueNode);
                        }
                    }
                }
                doc.AppendChild(element);

                XmlWriterSettings settings = new XmlWriterSettings();
                // The document is written through a UTF-16 writer into memory and read back as a
                // string that is stored as the user's rights.
                settings.Encoding = Encoding.Unicode;

                using (MemoryStream symStream = new MemoryStream())
                using (XmlWriter symWriter = XmlWriter.Create(symStream, settings))
                {
                    doc.Save(symWriter);
                    symWriter.Flush();
                    symStream.Seek(0, SeekOrigin.Begin);
                    string result = new StreamReader(symStream, System.Text.Encoding.UTF8).ReadToEnd();
                    // The store call is inside the using block so it runs before the stream and
                    // writer are disposed.
                    userHandler.AddUser(guid, serverId, username, displayName, sid, userIdType, result, changeTimestamp);
                }
            }
        }

        /// <summary>
        /// Stores the Network Service account under NetworkServiceID with its well-known SID as a
        /// Windows user and an empty rights string. This is the user that AddDevices grants access
        /// to each device when it writes rights.
        /// </summary>
        public void AddNetworkService(Guid serverId, DateTime changeTimestamp)
        {
            UserHandler userHandler = new UserHandler();

            userHandler.AddUser(NetworkServiceID, serverId, "Network Service", 
                "Network Service", networkServiceSID.Value, UserIdTypeConstants.WindowsUserGuid, "", changeTimestamp);
        }

        /// <summary>
        /// Tests whether a SID string is the Network Service account by comparing parsed SIDs, not
        /// text. A string that isn't in SID format makes the constructor throw ArgumentException.
        /// </summary>
        public static bool IsNetworkService(string sid)
        {
            var securityIdentifier = new SecurityIdentifier(sid);
            return securityIdentifier != null && securityIdentifier.Equals(networkServiceSID);
        }

        /// <summary>
        /// Downloads a response body and parses it as XML, decoding with the encoding named in its
        /// XML declaration. A 200 reply gives a loaded document and any other status that arrives
        /// without an exception gives null. Malformed XML throws from LoadXml.
        /// </summary>
        public XmlDocument DoGetImageServerDocument(HttpWebRequest httpWebRequest)
        {
            // The response is disposed when this block ends, after the body has been fully copied
            // into memory.
            using (HttpWebResponse response = (HttpWebResponse) httpWebRequest.GetResponse())
            {
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    byte[] retVal;
                    using (Stream responseStream = response.GetResponseStream())
                    using (MemoryStream buffer = new MemoryStream())
                    {
                        // The whole body is copied into memory first, because it has to be scanned
                        // for the encoding name before it can be decoded.
                        responseStream.CopyTo(buffer);
                        retVal = buffer.ToArray();
                    }

                    // The ASCII view is used only to find the encoding name, which is plain ASCII
                    // text in the declaration.
                    string str = ASCIIEncoding.ASCII.GetString(retVal);
                    string encodingString = "";
                    // extract encoding from <?xml version="1.0" encoding="ISO-8859-1" ?>
                    // until " after 
                    int idx = str.IndexOf("encoding", StringComparison.OrdinalIgnoreCase) + 10; // 10 should be size of encoding=\", and then start value
                    // The offset of 10 skips the eight letters of "encoding" plus the equals sign
                    // and opening quote: for encoding="ISO-8859-1" the value starts right after
                    // the quote.
                    if (idx >= 0)
                    {
                        // The value runs up to the next double quote, which gives "ISO-8859-1" in
                        // the example above.
                        int idx2 = str.IndexOf("\"", idx, StringComparison.OrdinalIgnoreCase);
                        if (idx2 > idx)
                        {
                            encodingString = str.Substring(idx, idx2 - idx);
                        }
                    }
                    Encoding encoding;
                    try
                    {
                        // GetEncoding throws for an empty or unknown name, and that case falls
                        // back to UTF-8.
                        encoding = Encoding.GetEncoding(encodingString);
                    }
                    catch (Exception)
                    {
                        encoding = Encoding.UTF8;
                    }

                    XmlDocument xmlDoc = new XmlDocument();
                    // The raw bytes are decoded again with the chosen encoding, so non-ASCII text
                    // is read correctly.
                    xmlDoc.LoadXml(encoding.GetString(retVal));

                    return xmlDoc;
                }
            }

            // Reached only for a successful reply whose status is not 200.
            return null;
        }

        /// <summary>
        /// Checks if this camera already has been fully updated, then no need to
        /// do additional processing. If the camera is disabled, this logic might
        /// cause items to be added after the camera was disabled. These settings
        /// will be updated, but not usable until the camera is enabled again.
        /// </summary>
        /// <param name="disabledItems"></param>
        public virtual void AddDisabledDevices(IEnumerable<BaseItem> disabledItems)
        {
            if (disabledItems == null)
                throw new ArgumentNullException("disabledItems");

            // Each item is handed to the controller in the order given; an empty sequence does
            // nothing.
            ServerController controller = Server.Instance.getServerController();
            foreach (BaseItem item in disabledItems)
            {
                controller.UpdateDisabledItem(item);
            }
        }

        /// <summary>
        /// Replaces the per-server availability lists in the ItemStatus singleton; the ID set that
        /// AddDevices returns has the type expected for newDevices.
        /// </summary>
        internal static void UpdateItemAvailability(Guid serverId, HashSet<string> newDevices, HashSet<string> disabledDevices)
        {
            ItemStatus.getInstance().UpdateItemAvailableList(serverId, newDevices, disabledDevices);
        }

        /// <summary>
        /// Create a id list from the given array of id:s
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public virtual string CreateXMLIDList(Guid[] ids)
        {
            // Builds an Ids element with one Id child per guid, in array order; an empty array
            // gives an empty Ids element, which is what AddDevices passes when rights are not
            // written.
            XmlDocument doc = new XmlDocument();

            XmlElement element = doc.CreateElement("Ids");
            foreach (Guid id in ids)
            {
                XmlElement child = doc.CreateElement("Id");
                child.AppendChild(doc.CreateTextNode(id.ToString()));
                element.AppendChild(child);
            }

            XmlWriterSettings settings = new XmlWriterSettings();
            // Written in UTF-16 like the rights document in AddUsers, so both strings are stored
            // in the same form.
            settings.Encoding = Encoding.Unicode;

            doc.AppendChild(element);

            using (MemoryStream ms = new MemoryStream())
            using (XmlWriter writer = XmlWriter.Create(ms, settings))
            {
                doc.Save(writer);
                writer.Flush();
                ms.Seek(0, SeekOrigin.Begin);
                // Returned inside the using block, so the string is read before the stream and
                // writer are disposed.
                return new StreamReader(ms, System.Text.Encoding.UTF8).ReadToEnd();
            }
        }
    }
}
