/*
 * Builds the rows of an Aga tree model for servers, apps and the topics an app offers. Each node
 * holds the text fields a row needs and its own Children list. The topic factories set Type to a
 * fixed label ("Event", "Metadata" or "Video"), lowercase the format and compute TopicKey through
 * TopicKey.ToString. That string is the key TopicSubscriptions uses to find a topic's camera
 * subscriptions. The metadata and video factories also build a VPS endpoint URL from the app,
 * topic name and format.
 */
using System;
using System.Collections.Generic;
using Aga.Controls.Tree;

namespace VideoOS.ProcessingServer.Plugin.Admin.UI
{
    /// <summary>
    /// Tree hierarchy to map to Hardware Resources --> Camera list --> Subscription types
    ///                                              /            \--> Topics --> Metadata app 1
    ///                                                              \--> Video app 1
    ///                Hardware Resources --> Topics --> Metadata app 1
    ///                                              \--> Video app 1
    /// This class represents all the types of rows that can be in the results listview.
    /// </summary>
    internal class TopicSubscriptionNode : Node
    {
        public string BridgeId;
        public string AppId;
        public string Url;
        public string Name;
        public string Type;
        public string Format;
        public string Description;
        /// <summary>
        /// The lowercased composite key from TopicKey.ToString. It stays null on server and app
        /// nodes.
        /// </summary>
        public string TopicKey;
        /// <summary>
        /// Only metadata and video nodes set this field; it is null on server, app and event nodes.
        /// </summary>
        public string VpsEndpoint;

        /// <summary>
        /// Only Name and Url are set; every topic field stays null.
        /// </summary>
        public static TopicSubscriptionNode NewServerNode(string name, string url)
        {
            return new TopicSubscriptionNode() { Name = name, Url = url };
        }

        /// <summary>
        /// Built the same way as a server node, with only Name and Url set.
        /// </summary>
        public static TopicSubscriptionNode NewAppNode(string name, string url)
        {
            return new TopicSubscriptionNode() { Name = name, Url = url };
        }

        /// <summary>
        /// A null format throws at ToLower. TopicKey receives the format in its original case, but
        /// its ToString lowercases it, so the key still matches Format.
        /// </summary>
        public static TopicSubscriptionNode NewEventTopicAppNode(string bridgeId, string appId, string url, string name,
            string format, string description)
        {
            return new TopicSubscriptionNode()
            {
                BridgeId = bridgeId,
                AppId = appId,
                Url = url,
                Name = name,
                Type = "Event",
                Format = format.ToLower(),
                Description = description,
                TopicKey = new TopicKey(bridgeId, appId, name, "Event", format).ToString()
            };
        }

        public static TopicSubscriptionNode NewMetadataTopicAppNode(string bridgeId, string appId, string url,
            string name, string format, string description, string vpsEndpoint)
        {
            return new TopicSubscriptionNode()
            {
                BridgeId = bridgeId,
                AppId = appId,
                Url = url,
                Name = name,
                Type = "Metadata",
                Format = format.ToLower(),
                Description = description,
                TopicKey = new TopicKey(bridgeId, appId, name, "Metadata", format).ToString(),
                VpsEndpoint = new Uri(new Uri(vpsEndpoint + "/"), $"metadata/{appId}/{name}/{format.ToLower()}").ToString()
            };
        }

        public static TopicSubscriptionNode NewVideoTopicAppNode(string bridgeId, string appId, string url, string name,
            string format, string description, string vpsEndpoint)
        {
            return new TopicSubscriptionNode()
            {
                BridgeId = bridgeId,
                AppId = appId,
                Url = url,
                Name = name,
                Type = "Video",
                Format = format.ToLower(),
                Description = description,
                TopicKey = new TopicKey(bridgeId, appId, name, "Video", format).ToString(),
                VpsEndpoint = new Uri(new Uri(vpsEndpoint + "/"), $"video/{appId}/{name}/{format.ToLower()}").ToString()
            };
        }

        /// <summary>
        /// Adds only to this node's own Children list.
        /// </summary>
        public void AddChild(TopicSubscriptionNode child)
        {
            Children.Add(child);
        }

        public List<TopicSubscriptionNode> Children = new List<TopicSubscriptionNode>();
    }
}
