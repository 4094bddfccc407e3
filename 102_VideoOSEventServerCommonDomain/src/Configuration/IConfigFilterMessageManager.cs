/*
 * Looks up event message text and details, and finds the opening message id for a closing message.
 */
using VideoOS.EventServer.Util;

namespace VideoOS.EventServer.Common.Domain.Configuration
{
    public interface IConfigFilterMessageManager
    {
        string LookupMessage(string eventId);

        System.Guid FindOpeningMsgId(string closingMsg);

        ConfigFilterDetail GetMsgDetail(string msg);
    }
}
