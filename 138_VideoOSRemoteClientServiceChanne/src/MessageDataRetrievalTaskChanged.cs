using VideoOS.SCH.Clients.SmartClient;

namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// Message sent when an archive retrieval task has been changed.<br/>
    /// Use the <see cref="MessageDataRetrievalTaskChanged"/> as the Data property of a <see cref="Message"/> to be sent
    /// </summary>
    public class MessageDataRetrievalTaskChanged : MessageData
    {
        /// <summary>Whether the retrieval task itself has been changed or not</summary>
        public MessageDataItemConfigChange ConfigChange { get; private set; }
        /// <summary>The Identification of the task that has been changed (HEX value as string)</summary>
        public MessageDataItemRetrievalTaskID TaskId { get; private set; }

        /// <summary>Initialize internal structure of the MessageData with type</summary>
        /// <param name="messageTypeName">An string defining the type this Message</param>
        internal MessageDataRetrievalTaskChanged(string messageTypeName) : base(messageTypeName)
        {
            // The items are created eagerly, so ConfigChange and TaskId are never null. Their
            // private setters stop callers from replacing the instances.
            ConfigChange = new MessageDataItemConfigChange();
            TaskId = new MessageDataItemRetrievalTaskID();
        }

        /// Iterates over all <see cref="MessageDataItem">MessageDataItems</see> that are members of MessageDataRetrievalTaskChanged.
        public override System.Collections.Generic.IEnumerable<MessageDataItem> BaseItems
        {
            get
            {
                // ConfigChange is yielded before TaskId, which is the reverse of how the
                // MessageData classes for views and view groups order their ID and change items.
                yield return ConfigChange;
                yield return TaskId;
            }
        }
    }
}
