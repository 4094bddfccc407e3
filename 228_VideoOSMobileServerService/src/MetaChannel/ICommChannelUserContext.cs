using VideoOS.Mobile.Server.Service.ApiGateway;
using VideoOS.Mobile.Server.Service.ViewGroups;

namespace VideoOS.Mobile.Server.Service.MetaChannel
{
    /// <summary>
    /// User details attached to a communication channel, with the user's views and device descriptions.
    /// </summary>
    internal interface ICommChannelUserContext : ICommChannelUserContex
    {
        ViewGroupDataSource ViewGroup { get; }
        DescriptionCache DescriptionCache { get; }
    }
}
