namespace VideoOS.Mobile.Portable.Upnp.SsdpMessage
{
    /// <summary>
    /// M-SEARCH: asks the devices of a search type to answer within maxWaitSec seconds.
    /// </summary>
    public class SsdpMessageSearchRequest : SsdpMessageRequest
    {
        public SsdpMessageSearchRequest(int maxWaitSec, string searchType) :
            base(SsdpMessageMethod.Search)
        {
            // mandatory
            AddHeader(SsdpConstants.Man, SsdpConstants.SsdpDiscover);
            AddHeader(SsdpConstants.Mx, maxWaitSec.ToString());
            AddHeader(SsdpConstants.St, searchType);
        }
    }
}
