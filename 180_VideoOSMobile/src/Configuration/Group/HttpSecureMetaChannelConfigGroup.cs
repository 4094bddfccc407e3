/*
 * Same single-address channel group as CommonChannelConfigGroup, reported under the name
 * HttpSecureMetaChannel.
 */
namespace VideoOS.Mobile.Configuration.Group
{
    public class HttpSecureMetaChannelConfigGroup : CommonChannelConfigGroup
    {
        public override string GroupName
        {
            get { return "HttpSecureMetaChannel"; }
        }
    }
}
