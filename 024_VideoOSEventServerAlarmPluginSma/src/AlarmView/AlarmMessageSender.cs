using System;
using System.Collections.Generic;
using System.Xml;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;
using VideoOS.EventServer.AlarmPlugin.Shared;
using VideoOS.EventServer.Communication;
using VideoOS.EventServer.Communication.Configuration;
using VideoOS.Central.Util;
using System.Collections;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>
    /// Manages sending messages for the Alarm side
    /// </summary>
    public class AlarmMessageSender : MessageSender
    {
        private AlarmCacheController _cache;
        private ConfigurationClientManager _configurationClientManager;
        /// <summary>
        /// The same key clears queued selections and routes them in SendMessage, so both places
        /// must use this one value.
        /// </summary>
        private string _selectionChangeMessage = "AlarmSelectionChanged";

        /// <summary>
        /// Initializes a new instance of the <see cref="AlarmMessageSender"/> class.
        /// Creates a new instance of an AlarmMessageSender
        /// </summary>
        /// <param name="cache">Used to get the asked alarm</param>
        /// <param name="configurationClientManager">Used to get the alarm definition or alarm</param>
        /// <param name="alarmManagementMessageRetrieverId">The alarm management message retriever id for messaging</param>
        /// <param name="updateScPlaybackTime">Decides if the current client playback time should be updated to the alarm</param>
        public AlarmMessageSender(AlarmCacheController cache, ConfigurationClientManager configurationClientManager, string alarmManagementMessageRetrieverId, bool updateScPlaybackTime)
            : base(alarmManagementMessageRetrieverId, updateScPlaybackTime)
        {
            _cache = cache;
            _configurationClientManager = configurationClientManager;
        }

        /// <summary>
        /// Called from the AlarmDataProvider if the selection has changed
        /// </summary>
        /// <param name="items">The selcted items</param>
        public void SelectionChanged(ICollection items)
        {
            // remove any old messages
            ClearMessages(_selectionChangeMessage);
            // Each item is cast to ObservableAlarm, so any other item type in the collection
            // throws InvalidCastException.
            List<SenderData> messages = new List<SenderData>();
            //adding the new selection and the event time
            foreach (ObservableAlarm item in items)
            {
                messages.Add(new AlarmSelectionSenderData(item, item.Time));
            }
            SenderMessage message = new SenderMessage(messages, _selectionChangeMessage);

            // Old entries for this key are cleared first, so only this selection is queued.
            AddMessages(message);
        }

        /// <summary>
        /// Reads the sender messages and acts on it
        /// </summary>
        /// <param name="message">The current SenderMessage to interpret</param>
        public override void SendMessage(SenderMessage message)
        {
            // Other message types are ignored.
            if (message.MessageType.Equals(_selectionChangeMessage))
            {
                SendSelectionChangedMessage(message.Data);
            }
        }

        //called when a new message is sent in the queue - sending all messages for this message type now, all since last send.
        private void SendSelectionChangedMessage(List<SenderData> messages)
        {
            EnvironmentManager environment = EnvironmentManager.Instance;
            // update Smart client's time with the time of the single selected alarm
            if (_updateScPlaybackTime && environment.Mode != Mode.ClientSetup)
            {
                // When playback follows the selection, only a single selection is passed on. Zero
                // or several selected alarms empty the list, so an empty alarm list is posted and
                // no map change follows.
                if (messages.Count == 1 && messages[0] != null)
                {
                    PlaybackCommandData command = new PlaybackCommandData() { Command = "Goto", DateTime = (messages[0] as AlarmSelectionSenderData).Time };
                    Message bm = new Message(MessageId.SmartClient.PlaybackCommand, command);
                    environment.PostMessage(bm);
                }
                else
                    messages = new List<SenderData>();
            }

            //add them all in a list.
            List<Alarm> alarmList = new List<Alarm>();
            // Alarms the cache cannot resolve are dropped, so alarmList can be shorter than
            // messages.
            foreach (AlarmSelectionSenderData data in messages)
            {
                Alarm alarm = _cache.GetAlarm(data.Item);
                if (alarm != null)
                    alarmList.Add(alarm);
            }

            // The retriever id suffix gives each alarm list its own message id. The id is
            // registered once, before the first post.
            Message msgSelChanged = new Message("AlarmList.ObjectSelected.Information" + _alarmManagementMessageRetrieverId, alarmList);
            // sending message async so other messages should not send this message
            if (!environment.MessageIdList.Contains(msgSelChanged.MessageId))
                environment.MessageIdList.Add(msgSelChanged.MessageId);
            environment.PostMessage(msgSelChanged);

            // Checking if we got an alarm to see if it have a map ID assigned
            if (messages.Count == 1 && alarmList.Count == 1)
            {
                Alarm alarm = alarmList[0];
                Guid alarmDefinitionRuleID = Guid.Empty;
                if (alarm.RuleList != null)
                {
                    // If several rules have the alarm definition type, the last one wins.
                    foreach (Rule rule in alarm.RuleList)
                    {
                        if (rule.Type == Constants.AlarmRuleType_AlarmDefinition.ToString())
                            alarmDefinitionRuleID = rule.ID;
                    }
                }

                AlarmSelectionSenderData selection = messages[0] as AlarmSelectionSenderData;
                if (!alarmDefinitionRuleID.Equals(Guid.Empty) && selection != null)
                {
                    ServerId serverID = selection.Item.ServerId;
                    try 
                    {
                        // An unknown version (null) or a version below 3 skips the map lookup.
                        Nullable<int> value = ServerReceiver.GetEventServerVersion(serverID);
                        if (value.HasValue && value.Value >= 3) //only API 3 or higher has the alarm definiton map id
                        {
                            ConfigurationClient configurationClient = _configurationClientManager.GetConfigurationClient(serverID);
                            AlarmDefinition alarmDefintion = configurationClient.GetAlarmDefinition(alarmDefinitionRuleID);
                            if (alarmDefintion != null && alarmDefintion.AlarmActions != null)
                                foreach (AlarmAction alarmAction in alarmDefintion.AlarmActions)
                                {
                                    if (alarmAction.ActionType.Equals(AlarmActionConstants.AlarmActionMapChange))
                                    {
                                        XmlDocument doc = new XmlDocument();
                                        // With no resolver, LoadXml does not fetch external
                                        // resources referenced in the action data.
                                        doc.XmlResolver = null;
                                        doc.LoadXml(alarmAction.Data);
                                        // The data is expected to have a mapChange root with
                                        // serverId and mapId children. A missing root throws here
                                        // and ends in the catch below.
                                        XmlNode mapChangeNode = doc["mapChange"];
                                        XmlNode mapServerIdNode = mapChangeNode["serverId"];
                                        XmlNode mapIdNode = mapChangeNode["mapId"];
                                        // Only the first map-change action is used, and an
                                        // incomplete one ends the search without a message.
                                        if (mapServerIdNode == null || !mapServerIdNode.HasChildNodes || mapIdNode == null || !mapIdNode.HasChildNodes)
                                            break;

                                        // Item1 is the map server id and Item2 the map id. Text
                                        // that is not a GUID throws FormatException, which is
                                        // caught below.
                                        Tuple<Guid, Guid> ids = new Tuple<Guid, Guid>(Guid.Parse(mapServerIdNode.InnerText),Guid.Parse(mapIdNode.InnerText));

                                        Message msgObjMapSel = new Message("AlarmList.ObjectSelected.Map" + _alarmManagementMessageRetrieverId, ids);
                                        if (!environment.MessageIdList.Contains(msgObjMapSel.MessageId))
                                            environment.MessageIdList.Add(msgObjMapSel.MessageId);
                                        environment.PostMessage(msgObjMapSel);
                                        break;
                                    }
                                }
                        }
                    }
                    catch (Exception)
                    {}
                }
            }
        }
    }

    /// <summary>
    /// Data to be sent to the queue in the AlarmMessageSender
    /// </summary>
    public class AlarmSelectionSenderData : SenderData
    {
        private ObservableAlarm _item;
        private DateTime _time;

        /// <summary>
        /// Initializes a new instance of the <see cref="AlarmSelectionSenderData"/> class.
        /// Data to be sent to the queue in the AlarmMessageSender
        /// </summary>
        /// <param name="item"></param>
        /// <param name="time"></param>
        public AlarmSelectionSenderData(ObservableAlarm item, DateTime time)
        {
            // Time is taken from the caller, not from the alarm.
            _item = item;
            _time = time;
        }

        /// <summary>
        /// Selected item
        /// </summary>
        public ObservableAlarm Item
        {
            get { return _item; }
        }

        /// <summary>
        /// the event time for this event - this is not neccesary the same as the LocalTimeStamp for the ObservableAlarm <see cref="ObservableAlarm.LocalTimeStamp"/>
        /// </summary>
        public DateTime Time
        {
            get { return _time; }
        }
    }

}
