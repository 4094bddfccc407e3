/*
 * Same single-address channel group as CommonChannelConfigGroup, reported under the name
 * HttpMetaChannel.
 */
namespace VideoOS.Mobile.Configuration.Group
{
    public class HttpMetaChannelConfigGroup : CommonChannelConfigGroup
    {
        public override string GroupName
        {
            get { return "HttpMetaChannel"; }
        }
    }
}
