/*
 * Maps each topic key to the camera streams subscribed to that topic. The whole map is stored as
 * JSON inside an XML element in the platform's options configuration. Load replaces the map in
 * memory with the stored one. Add and Remove change the map and save it at once. Remove only
 * clears an entry's enabled flag, so entries persist. The count and list queries skip disabled
 * entries, but QueryTopicSubscription still returns them.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using VideoOS.Platform;

namespace VideoOS.ProcessingServer.Plugin.Admin.UI
{
    /// <summary>
    /// The parts of a topic's identity. ToString joins them into the string key used by
    /// TopicSubscriptions.
    /// </summary>
    internal class TopicKey
    {
        public string BridgeId;
        public string AppId;
        public string TopicName;
        public string TopicType;
        public string TopicFormat;

        public TopicKey(string bridgeId, string appId, string topicName, string topicType, string topicFormat
        )
        {
            BridgeId = bridgeId;
            AppId = appId;
            TopicName = topicName;
            TopicType = topicType;
            TopicFormat = topicFormat;
        }

        /// <summary>
        /// Because of "new", this hides object.ToString and runs only through a TopicKey-typed
        /// reference. For example, ("B1","App","People","Metadata","JSON") gives
        /// "b1/app/people/Metadata/json"; the type keeps its case. A null part throws.
        /// </summary>
        public new string ToString()
        {
            return BridgeId.ToLower() + "/" + AppId.ToLower() + "/" + TopicName.ToLower() + "/" + TopicType + "/" +
                   TopicFormat.ToLower();
        }
    }

    /// <summary>
    /// Json.NET serializes these public fields under these exact names. With no parameterless
    /// constructor, it fills the readonly fields through constructor parameters with matching
    /// names.
    /// </summary>
    internal class TopicSubscription
    {
        public readonly string camId;
        public readonly string camName;
        public readonly string streamName;
        public bool enabled;
        public string hardwareId;

        public TopicSubscription(string camId, string camName, string streamName, bool enabled, string hardwareId)
        {
            this.camId = camId;
            this.camName = camName;
            this.streamName = streamName;
            this.enabled = enabled;
            this.hardwareId = hardwareId;
        }
    }

    /// <summary>
    /// Mapping from bridgeId / appId / topicName / topicType / topicFormat to a list of cameras
    /// </summary>
    internal class TopicSubscriptions
    {
        private Dictionary<string, List<TopicSubscription>> _topicSubscriptions; //topicKey --> camera list

        public TopicSubscriptions()
        {
            _topicSubscriptions = new Dictionary<string, List<TopicSubscription>>();
        }

        public void Load()
        {
            var s = VideoOS.Platform.Configuration.Instance.GetOptionsConfiguration(
                ProcessingServerDefinition.s_processingServerOptionsDialogId, false);

            // When no configuration has been saved, the map is emptied.
            if (s == null)
            {
                _topicSubscriptions.Clear();
                return;
            }

            _topicSubscriptions =
                JsonConvert.DeserializeObject<Dictionary<string, List<TopicSubscription>>>(
                    Utilities.DeserializeStringFromXmlNode(s));
        }

        public void Save()
        {
            VideoOS.Platform.Configuration.Instance.SaveOptionsConfiguration(
                ProcessingServerDefinition.s_processingServerOptionsDialogId, false,
                Utilities.SerializeStringToXmlNode(JsonConvert.SerializeObject(_topicSubscriptions)));
        }

        public int CountTopicSubscriptions(string topicKey)
        {
            int count = 0;
            if (_topicSubscriptions.ContainsKey(topicKey))
            {
                // Only enabled entries are counted; a missing key gives 0.
                count = _topicSubscriptions[topicKey].Count(e => e.enabled);
            }

            return count;
        }

        public TopicSubscription QueryTopicSubscription(string topicKey, string cameraId, string streamName)
        {
            if (_topicSubscriptions.ContainsKey(topicKey))
            {
                // camId is compared with the lowercased cameraId exactly, so only a stored
                // lowercase id matches. streamName must match exactly. Disabled entries can also
                // be returned.
                var index =
                    _topicSubscriptions[topicKey].FindIndex(e =>
                        e.camId == cameraId.ToLower() && e.streamName == streamName);
                if (index != -1)
                {
                    return _topicSubscriptions[topicKey][index];
                }
            }

            return null;
        }

        public List<TopicSubscription> QueryTopicSubscriptions(string topicKey)
        {
            var topicSubscriptions = new List<TopicSubscription>();

            if (_topicSubscriptions.ContainsKey(topicKey))
            {
                // Returns a new list that holds the same subscription objects, so changing them
                // changes the stored map.
                topicSubscriptions = _topicSubscriptions[topicKey].FindAll(e => e.enabled);
            }

            return topicSubscriptions;
        }

        public void AddTopicSubscription(string topicKey, TopicSubscription topicSubscription)
        {
            // Changes the caller's instance, which is then stored by reference.
            topicSubscription.enabled = true;
            if (!_topicSubscriptions.ContainsKey(topicKey))
            {
                _topicSubscriptions.Add(topicKey, new List<TopicSubscription>() { topicSubscription });
            }
            else
            {
                // Any earlier entry for the same camera id (ignoring case) and the same stream is
                // dropped, including a disabled one. The add then leaves a single enabled entry
                // for that pair.
                _topicSubscriptions[topicKey].RemoveAll(ts =>
                    ts.camId.Equals(topicSubscription.camId, System.StringComparison.CurrentCultureIgnoreCase) &&
                    ts.streamName.Equals(topicSubscription.streamName)); //remove existing
                _topicSubscriptions[topicKey].Add(topicSubscription);
            }

            // Every change rewrites the whole map to the configuration.
            Save();
        }

        public void RemoveTopicSubscription(string topicKey, string cameraId, string streamName)
        {
            if (_topicSubscriptions.ContainsKey(topicKey))
            {
                // Matching entries are only disabled and stay in the list. Save runs even when the
                // key is absent.
                foreach (var ts in _topicSubscriptions[topicKey])
                {
                    if (ts.camId.Equals(cameraId, System.StringComparison.CurrentCultureIgnoreCase) &&
                        ts.streamName.Equals(streamName))
                    {
                        ts.enabled = false;
                    }
                }
            }

            Save();
        }
    }
}
