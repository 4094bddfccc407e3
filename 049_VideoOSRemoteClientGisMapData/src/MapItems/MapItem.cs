using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using System;
using System.Diagnostics;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Item;
using VideoOS.UI.Common.WPF;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.GisMapData.MapItems
{
    /// <summary>
    /// Base class for different map items. Defines common properties.
    /// This is a deep abstract class.
    /// </summary>
    [DebuggerDisplay("type:{GetType().Name} name:{Name}")]
    [Datagram(typeof(MapItemData))]    
    public abstract class MapItem : ViewModelBase, IMapItem, IPersistable, IDisposable
    {
        protected string _name;
        private string _note;
        private bool _isDirty;
        private Guid _id;
        private bool _disposed;

        /// <summary>
        /// Name of the map item
        /// Used in the editor and context menu.
        /// </summary>
        [Datafield]
        public virtual string Name
        {
            get { return _name; }
            set { IsDirty |= SetProperty(ref _name, value, nameof(Name)); }
        }

        public bool IsBuildingAware => Layer.IsBuildingAware;

        /// <summary>
        /// Note about the map item
        /// </summary>
        [Datafield]
        public string Note
        {
            get { return _note; }
            set { IsDirty |= SetProperty(ref _note, value, nameof(Note)); }
        }

        public DataProperty[] UnknownData { get; protected set; }

        public Guid Id
        {
            get { return _id; }
            protected set { _id = value;}
        }

        public bool IsDirty
        {
            get { return _isDirty; }
            protected set { _isDirty = value; }
        }

        /// <summary>
        /// Loads map item data supplied by server
        /// </summary>
        /// <param name="datagram">Data supplied by server to initialize map item data</param>
        /// <param name="context">Current UI context</param>
        /// <returns>True, if data mappings were successful</returns>
        public virtual bool Load([NotNull] object datagram, UIContext context)
        {
            // Assert datagram not null or of type and assign to data field
            if (!(datagram is MapItemData data))
            {
                // This is thrown for a datagram of the wrong type as well as for null.
                throw new ArgumentNullException("datagram");
            }

            Id = data.Id;
            // The backing fields are written directly so that loading does not raise the dirty
            // flag.
            _name = data.Name;
            _note = data.Note;
            UnknownData = data.UnknownData;
            IsDirty = false;
            return true;
        }

        /// <summary>
        /// Save changes to client store (remote server or database)
        /// </summary>
        /// <returns>Datagram to send to remote server/database with data changes</returns>
        public virtual object Save(UIContext context)
        {
            // The datagram type comes from this item's Datagram attribute, which lets derived Save
            // methods cast the result to their own data type.
            var data = DatagramClassFactory<MapItemData, MapItem>.CreateDatagram(this, context);

            data.LayerId = Layer.Id;
            data.Id = Id;
            data.Name = Name;
            data.Note = Note;
            data.UnknownData = UnknownData;

            // After a save, the item's state matches the datagram that is returned.
            IsDirty = false;
            return data;
        }

        public Version Version => GisMapModel.ModelVersion;

        public IMapLayer Layer { get; }
        public IGisMapModel Model { get; }
        public MapItemConstructorActions ConstructorAction { get; }

        public bool IsDisposed => _disposed;

        protected MapItem([NotNull] IMapLayer hostLayer, MapItemConstructorActions constructorAction)
        {
            // This constructor requires a layer; the model is always taken from that layer.
            hostLayer.NullCheck();

            Layer = hostLayer;
            Model = Layer.Model;
            ConstructorAction = constructorAction;

            // A new id is assigned here and replaced by the server id in Load.
            _id = Guid.NewGuid();
        }

        /// <summary>
        /// Both arguments may be null; this constructor is for items that have no host layer.
        /// </summary>
        protected MapItem([CanBeNull] IMapLayer layer, [CanBeNull] IGisMapModel model)
        {
            Layer = layer;
            Model = model;
            _id = Guid.NewGuid();
        }

        // This method must be overridden in all descendants so they can initialize the item's private fields.
        public abstract bool BeginEdit(MapItemEditContext context);

        /// <summary>
        /// Always called when editing is completed, regardless of whether it produced modifications or not.
        /// </summary>
        public abstract void EndEdit();


        /// <summary>
        /// Called before the object is released. 
        /// Gives it a chance to dispose of any resources and detach from other events before being released
        /// Can be explicitly called, if we want to close an object before losing reference to it
        /// </summary>
        public virtual void Close()
        {
        }

        protected virtual void Dispose(bool disposing)
        {
            // Close is skipped when disposing is false, so a finalizer path never calls it.
            if (_disposed || !disposing)
                return;

            // The flag is set before Close so that a reentrant Dispose call returns early.
            _disposed = true;

            Close();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
