/*
 * Pairs a message id with a filter object of any type for later use.
 */
namespace VideoOS.Mobile.Server.Service.AccessControl
{
    internal class CommunicationFilterData
    {
        public string MessageId { get; set; }
        public object Filter { get; set; }

        public CommunicationFilterData(string messageId, object filter)
        {
            MessageId = messageId;
            Filter = filter;
        }
    }
}
