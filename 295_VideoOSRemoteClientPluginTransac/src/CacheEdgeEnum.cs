/*
 * Internal three-value enumeration naming a lower edge, a middle and an upper edge.
 */
namespace VideoOS.RemoteClient.Plugin.Transact.Base
{
    internal enum CacheEdgeEnum
    {
        LowerEdge,
        Middle,
        UpperEdge
    }
    
}
