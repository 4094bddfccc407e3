/*
 * Plain objects that the hub's engine works on. They are set once through constructors, except
 * MatchOperator and ServiceChannelClient, whose properties stay open. A message carries data keyed
 * by name, and a watch carries a session Guid, a message type and its match expressions. The
 * engine reads these objects when it matches and queues messages.
 */
using System;
using System.Collections.Generic;

// The service channel hub's business objects, as its services convert them to and from the
// contracts in SCHContracts.cs.
namespace VideoOS.SCH.Services.Business.Definitions.Custom
{
    public class ErrorItem
    {
        public ErrorItem(int errorNumber, string errorDescription)
        {
            ErrorNumber = errorNumber;
            ErrorDescription = errorDescription;
        }

        public int ErrorNumber { get; private set; }

        public string ErrorDescription { get; private set; }
    }

    public class MessageData
    {
        public MessageData(string key, string value)
        {
            Key = key;
            Value = value;
        }

        public string Key { get; private set; }

        public string Value { get; private set; }
    }

    public class Message
    {
        /// <summary>
        /// The engine matches on the dictionary's keys but logs each MessageData's own Key. Every
        /// session's copy of a queued message shares this one dictionary.
        /// </summary>
        public Message(int id, string messageTypeName, DateTime created, Dictionary<string, MessageData> data)
        {
            ID = id;
            MessageTypeName = messageTypeName;
            Created = created;
            Data = data;
        }

        public int ID { get; private set; }

        public string MessageTypeName { get; private set; }

        public DateTime Created { get; private set; }

        public Dictionary<string, MessageData> Data { get; private set; }
    }

    public class MatchExpression
    {
        public MatchExpression(MessageData data, string operatorName)
        {
            Data = data;
            OperatorName = operatorName;
        }

        public MessageData Data { get; private set; }

        public string OperatorName { get; private set; }
    }

    public class MessageWatch
    {
        /// <summary>
        /// The engine reads the Count and items of MatchExpressions, so the list must not be null.
        /// An empty list adds no expressions but still creates the watch.
        /// </summary>
        public MessageWatch(Guid sessionID, string messageTypeName, List<MatchExpression> matchExpressions)
        {
            SessionID = sessionID;
            MessageTypeName = messageTypeName;
            MatchExpressions = matchExpressions;
        }

        public Guid SessionID { get; private set; }

        public string MessageTypeName { get; private set; }

        public List<MatchExpression> MatchExpressions { get; private set; }
    }

    public class MatchOperator
    {
        public string Name { get; set; }

        public string Description { get; set; }
    }

    public class ServiceChannelClient
    {
        public string Name { get; set; }

        /// <summary>
        /// Left null by the engine's client list.
        /// </summary>
        public List<string> MemberGroups { get; set; }
    }
}
