using System;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.RemoteClient.GisMapData.Common;

namespace VideoOS.RemoteClient.GisMapData.Interfaces
{
    /// <summary>
    /// An item on a map layer (<see cref="MapItems.MapItem"/>): its identity, its layer and model, and the editing
    /// and persisting that the layers and the model do on it.
    /// </summary>
    public interface IMapItem : IPersistable, IDisposable
    {
        Guid Id { get; }

        MapItemConstructorActions ConstructorAction { get; }

        string Name { get; set; }

        string Note { get; set; }

        bool IsBuildingAware { get; }

        bool IsDisposed { get; }

        DataProperty[] UnknownData { get; }

        IMapLayer Layer { get; }

        IGisMapModel Model { get; }

        bool BeginEdit(MapItemEditContext context);

        void EndEdit();

        /// <summary>
        /// Called before the object is released, to detach it from other objects' events.
        /// </summary>
        void Close();
    }
}
