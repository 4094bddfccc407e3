/*
 * Tells the HTTP meta channel whether to add a connection id header.
 */
namespace VideoOS.Mobile.Server.Service.MetaChannel.HTTP
{
    internal interface IHttpMetaChannelConfiguration
    {
        bool AddConnectionIdHeader
        { 
            get; 
        }
    }
}
