/*
 * Base class for map layer repositories. It holds an Id, a name, a note and UnknownData, which is
 * passed through unchanged, and it moves a raw byte payload through the abstract pair GetDataAsync
 * and SetDataAsync that subclasses implement. LoadAsync copies the fields from a RepositoryData
 * datagram and then hands the payload to the subclass. Save builds a datagram and asks the
 * subclass for the bytes. Both clear IsDirty at the end, so the flag reflects only edits made
 * after the last load or save.
 */
using System;
using System.Threading.Tasks;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Repository;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.GisMapData.Repositories
{
    [Datagram(typeof(RepositoryData))]
    public abstract class Repository : ViewModelBase
    {

        #region Private fields

        private string _name;
        private string _note;
        private bool _isDirty;

        #endregion Private fields

        #region Constructor

        protected Repository(MapLayer hostMapLayer)
        {
            if (hostMapLayer == null) throw new ArgumentNullException(nameof(hostMapLayer));
            // A fresh Guid identifies a new repository; LoadAsync replaces it with the persisted
            // Id.
            Id = Guid.NewGuid();
            Parent = hostMapLayer;
        }

        #endregion Constructor

        #region Public properties

        public MapLayer Parent { get; private set; }

        public virtual bool IsDirty
        {
            get => _isDirty;
            // Property setters OR their change result into this flag; only this class and
            // subclasses can reset it.
            protected set => _isDirty = value;
        }

        [Datafield]
        public Guid Id { get; private set; }

        [Datafield]
        public string Name
        {
            get => _name;
            set => IsDirty |= SetProperty(ref _name, value, nameof(Name));
        }

        [Datafield]
        public string Note
        {
            get => _note;
            set => IsDirty |= SetProperty(ref _note, value, nameof(Note));
        }

        /// <summary>
        /// Carried from load to save unchanged, so fields this client does not understand survive a
        /// round trip.
        /// </summary>
        public DataProperty[] UnknownData { get; protected set; }

        #endregion Public properties

        #region Abstract methods

        protected abstract Task<byte[]> GetDataAsync(UIContext context);
        protected abstract Task SetDataAsync(byte[] data, UIContext context);

        #endregion Abstract methods

        #region Public methods

        /// <summary>
        /// Reads a specific datagram which is used to create an instance of this Repository
        /// </summary>
        /// <param name="datagram">An object which is created by deserialization of the datagram</param>
        /// <returns>a bool indication whether vital data extaction was sucessfull</returns>
        public virtual async Task<bool> LoadAsync([NotNull] object datagram, UIContext context)
        {
            if (datagram == null)
            {
                throw new ArgumentNullException(nameof(datagram));
            }

            if (!(datagram is RepositoryData data))
            {
                throw new ArgumentNullException(nameof(data));
            }

            Id = data.Id;
            Name = data.Name;
            Note = data.Note;
            UnknownData = data.UnknownData;
            // The Id is assigned before this call so subclasses can derive storage paths from it.
            await SetDataAsync(data.Data, context);

            // Checked only after the payload is applied, so a cancelled load may leave the fields
            // and files already updated.
            context.Token.ThrowIfCancellationRequested();

            IsDirty = false;
            return true;
        }

        public virtual async Task<object> Save(UIContext context)
        {
            var data = DatagramClassFactory<RepositoryData, Repository>.CreateDatagram(this, context);

            data.Id = Id;
            // The backing fields are read directly, bypassing the property getters.
            data.Name = _name;
            data.Note = _note;
            data.UnknownData = UnknownData;
            // Subclasses return the serialized payload, such as a zip of their files.
            data.Data = await GetDataAsync(context);

            context.Token.ThrowIfCancellationRequested();

            IsDirty = false;
            return data;
        }


        #endregion Public methods

    }
}
