/*
 * Tells whether an expression update added or removed it.
 */
using VideoOS.SCH.Clients.SmartClient;
namespace VideoOS.Event.Server.DRARIVEL.SmartWallSupport.ServiceChannelWallClient
{
    internal enum ExpressionUpdateType
    {
        Added = 0,
        Removed = 1
    }
}
