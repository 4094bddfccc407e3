using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
	/// <summary>
	/// A MarkedData object
	/// </summary>
	[EntityName("MarkedData")]
	public class MarkedData : ICreatable, IUpdatable, IDeletable
	{
		/// <summary>
		/// Built lazily from the nested "StickerSizes" properties and discarded whenever the
		/// properties are replaced or undone, so it always reflects the current property set.
		/// </summary>
		private DeviceStickerSizeCollection _stickerSizes;
		/// <summary>
		/// Snapshot of the last values from the server; IsDirty compares against it and Undo
		/// restores it.
		/// </summary>
		internal Dictionary<string, object> _objectPropertiesBase;
		internal VmoPropertyCollection _objectProperties;

		private readonly IVmoRepositories _repositories;

		/// <summary>
		/// Create a new instance of the <see cref="MarkedData"/> class.
		/// </summary>
		/// <param name="id"></param>
		/// <param name="markedDataReference">The markedDataReference in VirtualMaterialObjectClient.MarkedData.AddMarkedDataAsync.</param>
		public MarkedData(string id, MarkedDataReference markedDataReference) :
			this(id, new VmoPropertyCollection(), markedDataReference.Repositories, false)
		{
			// These writes follow the base constructor's snapshot, so they count as unsaved
			// changes until Create.
			Reference = markedDataReference.Reference;
			TagTime = markedDataReference.Time;
			// Every device string must be a GUID or the Guid constructor throws FormatException.
			DeviceIds = markedDataReference.Devices.Select(d => new Guid(d)).ToArray();
		}

		internal MarkedData(string internalId, IVmoRepositories repositories) :
			this(internalId, new VmoPropertyCollection(), repositories, false)
		{
		}

		internal MarkedData(string internalId, VmoPropertyCollection objectProperties, IVmoRepositories repositories,
			bool isCreated)
		{
			_repositories = repositories;
			_objectProperties = objectProperties;
			// The snapshot is taken before Id is written, so Id is only in it if the passed
			// collection already held one.
			_objectPropertiesBase = objectProperties.ToDictionary();
			ObjectProperties.SetPropertyValue("Id", internalId);
			IsCreated = isCreated;
		}

		/// <summary>
		/// Gets the marked data Id.
		/// </summary>
		public Guid Id => ObjectProperties.GetPropertyValue<string>("Id") == null
			? Guid.Empty
			: new Guid(ObjectProperties.GetPropertyValue<string>("Id"));

		/// <summary>
		/// Stored as one comma-joined string, e.g. two devices become "guidA,guidB".
		/// </summary>
		internal Guid[] DeviceIds
		{
			get
			{
				var s = ObjectProperties.GetPropertyValue<string>("DeviceIds");
				// An absent or empty value reads back as null, not an empty array, so setting an
				// empty array also reads back null.
				if (string.IsNullOrEmpty(s))
					return null;
				return s.Split(',').Select(f => new Guid(f)).ToArray();
			}

			// A null value throws from Select.
			set => ObjectProperties.SetPropertyValue("DeviceIds",
				string.Join(",", value.Select(f => f.ToString()).ToArray()));
		}

		/// <summary>
		/// Gets or sets a Reference for the marked data. This reference will be displayed in external components, e.g. the Smart Client it self
		/// </summary>
		public string Reference
		{
			get => ObjectProperties.GetPropertyValue<string>("Reference");
			set => ObjectProperties.SetPropertyValue("Reference", value);
		}

		/// <summary>
		/// Gets the name of the user who added the marked data.
		/// </summary>
		public string UserDomainAccountName => ObjectProperties.GetPropertyValue<string>("UserName");

		/// <summary>
		/// Gets or sets a header for the marked data.
		/// </summary>
		public string Header
		{
			get => ObjectProperties.GetPropertyValue<string>("Header");
			set => ObjectProperties.SetPropertyValue("Header", value);
		}

		/// <summary>
		/// Gets or sets the description of the marked data.
		/// </summary>
		public string Description
		{
			get => ObjectProperties.GetPropertyValue<string>("Description");
			set => ObjectProperties.SetPropertyValue("Description", value);
		}

		/// <summary>
		/// Gets or sets the marked data type.
		/// </summary>
		public MarkedDataDefinitions.MarkedDataTypes MarkedDataType
		{
			// The stored int is cast without checking that it names a defined type.
			get => (MarkedDataDefinitions.MarkedDataTypes)
				ObjectProperties.GetPropertyValue<int>("MarkedDataType");
			set => ObjectProperties.SetPropertyValue("MarkedDataType", (int)value);
		}

		/// <summary>
		/// Gets or sets the start time for the marked data.
		/// </summary>
		public DateTime StartTime
		{
			get => ObjectProperties.GetPropertyValue<DateTime>("StartTime");
			set => ObjectProperties.SetPropertyValue("StartTime", value);
		}

		/// <summary>
		/// Gets or sets the tag time for the marked data.
		/// </summary>
		public DateTime TagTime
		{
			get => ObjectProperties.GetPropertyValue<DateTime>("TagTime");
			set => ObjectProperties.SetPropertyValue("TagTime", value);
		}

		/// <summary>
		/// Gets or sets the end time for the marked data.
		/// </summary>
		public DateTime EndTime
		{
			get => ObjectProperties.GetPropertyValue<DateTime>("EndTime");
			set => ObjectProperties.SetPropertyValue("EndTime", value);
		}

		/// <summary>
		/// Gets or sets whether to use the retention setting for the marked data.
		/// </summary>
		public bool UseRetention
		{
			get => ObjectProperties.GetPropertyValue<bool>("UseRetention");
			set => ObjectProperties.SetPropertyValue("UseRetention", value);
		}

		/// <summary>
		/// Gets or sets the retention expiration date for the marked data. Note that UseRetention must be true.
		/// </summary>
		public DateTime RetentionExpire
		{
			get => ObjectProperties.GetPropertyValue<DateTime>("RetentionExpire");
			set => ObjectProperties.SetPropertyValue("RetentionExpire", value);
		}

		/// <summary>
		/// Gets or sets the retention size for the marked data. Note that UseRetention must be true.
		/// </summary>
		public long RetentionSize
		{
			get => ObjectProperties.GetPropertyValue<long>("RetentionSize");
			set => ObjectProperties.SetPropertyValue("RetentionSize", value);
		}

		/// <summary>
		/// Gets the marked data sticker size collection.
		/// </summary>
		public DeviceStickerSizeCollection StickerSizes
		{
			get
			{
				// The collection is built from the properties but not written back to them.
				if (_stickerSizes == null)
				{
					var nestedStickerSizes = ObjectProperties.GetNestedPropertyCollection("StickerSizes");
					var stickerSizes = nestedStickerSizes.Select(p =>
						new DeviceStickerSize(new Guid(p.Key), long.Parse((string)p.Value, CultureInfo.InvariantCulture)));
					_stickerSizes = new DeviceStickerSizeCollection();
					_stickerSizes.AddRange(stickerSizes);
				}

				return _stickerSizes;
			}
		}

		private void ResetCachedObjects()
		{
			_stickerSizes = null;
		}

		/// <summary>
		/// Refresh the state of the Marked Data object from the system.
		/// </summary>
		public void Refresh()
		{
			// Throws InvalidOperationException unless created and not deleted.
			ThrowIfNotCreatedOrDeleted();
			var obj = Repositories.ServerCommunication.QueryMarkedData(Id.ToString());
			if (obj == null)
				throw new VmoException(Properties.VmoResources.VMO60163);
			// Replacing the properties resets the snapshot and cache, so unsaved local changes are
			// discarded.
			ObjectProperties = obj.Properties;
		}

		/// <summary>
		/// Creates a MarkedData object on the system, using the current values of the MarkedData object.
		/// After the call the Marked Data object will have an Id and be in a non-dirty state.
		/// </summary>
		public void Create()
		{
			var obj = Repositories.ServerCommunication.CreateMarkedData(ObjectProperties);
			// The server's properties become the new baseline, so the object is no longer dirty.
			ObjectProperties = obj.Properties;
			IsCreated = true;
		}

		/// <summary>
		/// Updates the MarkedData object in the system, using the current values of the MarkedData object.
		/// </summary>
		public void Update()
		{
			ThrowIfNotCreatedOrDeleted();
			var obj = new VMOWebserviceObject(ObjectProperties, new VmoRelationCollection(), Id.ToString(),
				typeof(MarkedData));
			obj = Repositories.ServerCommunication.UpdateMarkedData(obj);
			ObjectProperties = obj.Properties;
		}

		/// <summary>
		/// Deletes the MarkedData object.
		/// </summary>
		public void Delete()
		{
			ThrowIfNotCreatedOrDeleted();
			Repositories.ServerCommunication.DeleteMarkedData(Id.ToString(), MarkedDataType);
			// Set only after the server call returns; if it throws, the object stays usable.
			IsDeleted = true;
		}

		internal IVmoRepositories Repositories => _repositories;

		internal VmoPropertyCollection ObjectProperties
		{
			get => _objectProperties;

			// Every assignment becomes the new baseline for IsDirty and Undo.
			set
			{
				_objectProperties = value;
				_objectPropertiesBase = value.ToDictionary();
				ResetCachedObjects();
			}
		}

		/// <summary>
		/// Sets the MarkedData object back to its original state
		/// </summary>
		public void Undo()
		{
			// The same collection instance is refilled, so references to it see the restored
			// values.
			_objectProperties.Clear();
			_objectProperties.ImportFromDictionary(_objectPropertiesBase);
			ResetCachedObjects();
		}

		/// <summary>
		/// Returns a value indicating whether the MarkedData object's properties have changed since the last
		/// time the Marked Data object was created or updated
		/// </summary>
		/// <returns>true if the MarkedData object's properties have been changed; otherwise, false.</returns>
		public bool IsDirty()
		{
			// With equal counts and every live key found in the snapshot, the snapshot cannot hold
			// extra keys.
			if (_objectProperties.Count != _objectPropertiesBase.Count) return true;

			var comparer = EqualityComparer<object>.Default;
			foreach (var obj in _objectProperties)
			{
				if (!_objectPropertiesBase.TryGetValue(obj.Key, out var obj2)) return true;
				// Values compare with Equals, so boxed values match by value.
				if (!comparer.Equals(obj.Value, obj2)) return true;
			}

			return false;
		}

		/// <summary>
		/// Get a value indicating whether the MarkedData object has been created. 
		/// </summary>
		public bool IsCreated { get; private set; }

		/// <summary>
		/// Get a value indicating whether the MarkedData object has been deleted. 
		/// </summary>
		public bool IsDeleted { get; private set; }

		internal void ThrowIfNotCreated()
		{
			if (!IsCreated)
				throw new InvalidOperationException();
		}

		internal void ThrowIfDeleted()
		{
			if (IsDeleted)
				throw new InvalidOperationException();
		}

		/// <summary>
		/// Creation is checked before deletion; both failures throw InvalidOperationException with
		/// no message.
		/// </summary>
		internal void ThrowIfNotCreatedOrDeleted()
		{
			ThrowIfNotCreated();
			ThrowIfDeleted();
		}
	}
}
