/*
 * Item that depends on another map item, known by id and by a settable reference.
 */
using System;

namespace VideoOS.RemoteClient.GisMapData.Interfaces
{
    public interface IDependentItem
    {
        Guid DependsOnId { get; }
        IMapItem DependsOn { get; set; }
    }
}
