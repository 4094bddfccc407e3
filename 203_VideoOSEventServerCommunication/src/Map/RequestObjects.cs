/*
 * Defines one parameter holder for each map operation. Each class passes its request id to the
 * RequestObject base and keeps the other constructor arguments, in the same order as the matching
 * MapClientCredentials method's parameters, behind get-only properties. The classes hold no logic.
 * Arguments are stored exactly as given: arrays are kept by reference, nulls stay null, and no
 * value is checked.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using VideoOS.EventServer.Communication.Map.Client;

namespace VideoOS.EventServer.Communication.Map
{
#region RequestObjects

    /// <summary>
    /// Holds the single element argument of CreateObject. The class has no other state besides the
    /// request id in its base.
    /// </summary>
    public class CreateObjectRequestObject : RequestObject
    {
        /// <summary>
        /// Only the constructor assigns this field, and there is no setter, so the value cannot
        /// change through this class.
        /// </summary>
        private VisualElement _visualElement;
        public VisualElement VisualElement
        {
            get
            {
                return _visualElement;
            }
        }

        public CreateObjectRequestObject(int requestId, VisualElement visualElement)
            : base(requestId)
        {
            _visualElement = visualElement;
        }
    }

    public class CreateObjectsRequestObject : RequestObject
    {
        /// <summary>
        /// The array is stored by reference, not copied. Changing its entries after construction
        /// changes what VisualElements returns. A null argument stays null, and an empty array is
        /// kept as it is.
        /// </summary>
        private VisualElement[] _visualElements;

        public VisualElement[] VisualElements
        {
            get
            {
                return _visualElements;
            }
        }
        public CreateObjectsRequestObject(int requestId, VisualElement[] visualElements)
            : base(requestId)
        {
            _visualElements = visualElements;
        }
    }

    /// <summary>
    /// Pairs the element with the force flag of UpdateObject. Both are set once at construction.
    /// </summary>
    public class UpdateObjectRequestObject : RequestObject
    {
        private VisualElement _visualElement;
        private bool _force;

        public VisualElement VisualElement
        {
            get
            {
                return _visualElement;
            }
        }
        public bool Force
        {
            get
            {
                return _force;
            }
        }

        public UpdateObjectRequestObject(int requestId, VisualElement visualElement, bool force)
            : base(requestId)
        {
            _visualElement = visualElement;
            _force = force;
        }
    }

    /// <summary>
    /// A single force flag covers the whole batch. The holder has no way to give each element its
    /// own flag.
    /// </summary>
    public class UpdateObjectsRequestObject : RequestObject
    {
        private VisualElement[] _visualElements;
        private bool _force;

        public VisualElement[] VisualElements
        {
            get
            {
                return _visualElements;
            }
        }
        public bool Force
        {
            get
            {
                return _force;
            }
        }

        public UpdateObjectsRequestObject(int requestId, VisualElement[] visualElements, bool force)
            : base(requestId)
        {
            // The caller's array is kept, so the caller must not refill it while the request is
            // still being used.
            _visualElements = visualElements;
            _force = force;
        }
    }

    /// <summary>
    /// The timestamp is a DateTime, a value type, so the stored copy is independent of the caller.
    /// The property is spelled TimeStamp here, while the bounds and display-XML holders spell it
    /// Timestamp.
    /// </summary>
    public class UpdateNameRequestObject : RequestObject
    {
        private string _id;
        private string _visualOwnerId;
        private string _name;
        private DateTime _timeStamp;
        private bool _force;

        public string Id
        {
            get
            {
                return _id;
            }
        }
        public string VisualOwnerId
        {
            get
            {
                return _visualOwnerId;
            }
        }
        public string Name
        {
            get
            {
                return _name;
            }
        }
        public DateTime TimeStamp
        {
            get
            {
                return _timeStamp;
            }
        }
        public bool Force
        {
            get
            {
                return _force;
            }
        }

        /// <summary>
        /// The arguments after requestId are in UpdateName's order: id, visualOwnerId, name,
        /// timestamp, force. The three strings share a type, so swapping any two of them compiles
        /// without any warning.
        /// </summary>
        public UpdateNameRequestObject(int requestId, string id, string visualOwnerId, string name, DateTime timeStamp, bool force)
            : base(requestId)
        {
            _id = id;
            _visualOwnerId = visualOwnerId;
            _name = name;
            _timeStamp = timeStamp;
            _force = force;
        }
    }

    /// <summary>
    /// Has the same shape as the name holder, with a Bounds value in place of the name string. The
    /// field order matches UpdateBounds.
    /// </summary>
    public class UpdateBoundsRequestObject : RequestObject
    {
        private string _id;
        private string _visualOwnerId;
        private Bounds _bounds;
        private DateTime _timeStamp;
        private bool _force;

        public string Id
        {
            get
            {
                return _id;
            }
        }
        public string VisualOwnerId
        {
            get
            {
                return _visualOwnerId;
            }
        }
        public Bounds Bounds
        {
            get
            {
                return _bounds;
            }
        }
        public DateTime Timestamp
        {
            get
            {
                return _timeStamp;
            }
        }
        public bool Force
        {
            get
            {
                return _force;
            }
        }

        public UpdateBoundsRequestObject(int requestId, string id, string visualOwnerId, Bounds bounds, DateTime timestamp, bool force)
            : base(requestId)
        {
            _id = id;
            _visualOwnerId = visualOwnerId;
            _bounds = bounds;
            _timeStamp = timestamp;
            _force = force;
        }
    }

    /// <summary>
    /// The display XML is kept as an opaque string. Nothing here parses it, checks that it is well
    /// formed, or limits its length.
    /// </summary>
    public class UpdateDisplayXMLRequestObject : RequestObject
    {
        private string _id;
        private string _visualOwnerId;
        private string _displayXml;
        private DateTime _timestamp;
        private bool _force;

        public string Id
        {
            get
            {
                return _id;
            }
        }
        public string VisualOwnerId
        {
            get
            {
                return _visualOwnerId;
            }
        }
        public string DisplayXml
        {
            get
            {
                return _displayXml;
            }
        }
        public DateTime Timestamp
        {
            get
            {
                return _timestamp;
            }
        }
        public bool Force
        {
            get
            {
                return _force;
            }
        }

        /// <summary>
        /// The parameter is spelled displayXml and the property DisplayXml, while the operation is
        /// named UpdateDisplayXML. Search by both spellings when renaming.
        /// </summary>
        public UpdateDisplayXMLRequestObject(int requestId, string id, string visualOwnerId, string displayXml, DateTime timestamp, bool force)
            : base(requestId)
        {
            _id = id;
            _visualOwnerId = visualOwnerId;
            _displayXml = displayXml;
            _timestamp = timestamp;
            _force = force;
        }
    }

    /// <summary>
    /// Holds the id and visual-owner id pair that GetObject takes. Either may be null or empty,
    /// since neither is checked.
    /// </summary>
    public class GetObjectRequestObject : RequestObject
    {
        private string _id;
        private string _visualOwnerId;

        public string Id
        {
            get
            {
                return _id;
            }
        }
        public string VisualOwnerId
        {
            get
            {
                return _visualOwnerId;
            }
        }

        public GetObjectRequestObject(int requestId, string id, string visualOwnerId)
            : base(requestId)
        {
            _id = id;
            _visualOwnerId = visualOwnerId;
        }
    }

    /// <summary>
    /// Mirrors GetAllObjectsOfType. maxLevels and includeRoot are stored without any range check,
    /// so a zero or negative level count reaches the reader unchanged.
    /// </summary>
    public class GetAllObjectsOfTypeRequestObject : RequestObject
    {
        private Guid _type;
        private Guid _relationType;
        private string _id;
        private int _maxLevels;
        private bool _includeRoot;

        public Guid Type
        {
            get
            {
                return _type;
            }
        }
        public Guid RelationType
        {
            get
            {
                return _relationType;
            }
        }
        public string Id
        {
            get
            {
                return _id;
            }
        }
        public int MaxLevels
        {
            get
            {
                return _maxLevels;
            }
        }
        public bool IncludeRoot
        {
            get
            {
                return _includeRoot;
            }
        }

        /// <summary>
        /// Two Guids come first, then the id string. Because type and relationType share a type,
        /// swapping them at a call site compiles without any warning.
        /// </summary>
        public GetAllObjectsOfTypeRequestObject(int requestId, Guid type, Guid relationType, string id, int maxLevels, bool includeRoot)
            : base(requestId)
        {
            _type = type;
            _relationType = relationType;
            _id = id;
            _maxLevels = maxLevels;
            _includeRoot = includeRoot;
        }
    }

    /// <summary>
    /// Holds only the element id. GetAllObjectIDsOnVisualElementRequestObject has the same shape,
    /// and only the class itself tells the two operations apart.
    /// </summary>
    public class GetAllObjectsOnVisualElementRequestObject : RequestObject
    {
        private string _id;

        public string Id
        {
            get
            {
                return _id;
            }
        }

        public GetAllObjectsOnVisualElementRequestObject(int requestId, string id)
            : base(requestId)
        {
            _id = id;
        }
    }

    /// <summary>
    /// The Guid type selects what is searched for and ids lists the elements. The ids array is kept
    /// by reference, and a null or empty array is stored as it is.
    /// </summary>
    public class GetAllObjectsContainingRequestObject : RequestObject
    {
        private Guid _type;
        private string[] _ids;

        public Guid Type
        {
            get
            {
                return _type;
            }
        }
        public string[] Ids
        {
            get
            {
                return _ids;
            }
        }

        public GetAllObjectsContainingRequestObject(int requestId, Guid type, string[] ids)
            : base(requestId)
        {
            _type = type;
            _ids = ids;
        }
    }

    /// <summary>
    /// The area uses the same Bounds type as UpdateBoundsRequestObject and is stored as given.
    /// </summary>
    public class GetObjectsWithinGPSAreaRequestObject : RequestObject
    {
        private Bounds _area;

        public Bounds Area
        {
            get
            {
                return _area;
            }
        }

        public GetObjectsWithinGPSAreaRequestObject(int requestId, Bounds area)
            : base(requestId)
        {
            _area = area;
        }
    }

    /// <summary>
    /// Has the same single-id shape as the objects-on-element holder. The class itself is what
    /// marks it as the ID-only query.
    /// </summary>
    public class GetAllObjectIDsOnVisualElementRequestObject : RequestObject
    {
        private string _id;

        public string Id
        {
            get
            {
                return _id;
            }
        }

        public GetAllObjectIDsOnVisualElementRequestObject(int requestId, string id)
            : base(requestId)
        {
            _id = id;
        }
    }

    /// <summary>
    /// Mirrors DeleteObject and holds the element to delete. The holder itself deletes nothing.
    /// </summary>
    public class DeleteObjectRequestObject : RequestObject
    {
        private VisualElement _visualElement;

        public VisualElement VisualElement
        {
            get
            {
                return _visualElement;
            }
        }

        public DeleteObjectRequestObject(int requestId, VisualElement visualElement)
            : base(requestId)
        {
            _visualElement = visualElement;
        }
    }

    /// <summary>
    /// The deletion array is the caller's own instance. Later edits to it are visible through
    /// ElementsToDelete.
    /// </summary>
    public class DeleteObjectsRequestObject : RequestObject
    {
        private VisualElement[] _elementsToDelete;

        public VisualElement[] ElementsToDelete
        {
            get
            {
                return _elementsToDelete;
            }
        }

        public DeleteObjectsRequestObject(int requestId, VisualElement[] elementsToDelete)
            : base(requestId)
        {
            _elementsToDelete = elementsToDelete;
        }
    }

    /// <summary>
    /// Mirrors DeleteObjectAndChildObjects. recursive is a plain flag passed through, and nothing
    /// here walks child objects.
    /// </summary>
    public class DeleteObjectAndChildObjectsRequestObject : RequestObject
    {
        private string _id;
        private string _visualOwnerId;
        private bool _recursive;

        public string Id
        {
            get
            {
                return _id;
            }
        }
        public string VisualOwnerId
        {
            get
            {
                return _visualOwnerId;
            }
        }
        public bool Recursive
        {
            get
            {
                return _recursive;
            }
        }

        public DeleteObjectAndChildObjectsRequestObject(int requestId, string id, string visualOwnerId, bool recursive)
            : base(requestId)
        {
            _id = id;
            _visualOwnerId = visualOwnerId;
            _recursive = recursive;
        }
    }

    /// <summary>
    /// Has no parameters beyond the request id, so the class alone identifies the GetPlugIns
    /// request.
    /// </summary>
    public class GetPlugInsRequestObject : RequestObject
    {
        public GetPlugInsRequestObject(int requestId)
            : base(requestId)
        {
        }
    }

    public class GetPluginsExtendedRequestObject : RequestObject
    {
        private Guid[] _kinds;
        private string _language;

        /// <summary>
        /// The attribute silences the code-analysis rule against properties that return arrays. The
        /// getter returns the stored array itself, so a reader can change the held kinds.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        public Guid[] Kinds
        {
            get
            {
                return _kinds;
            }
        }
        public string Language
        {
            get
            {
                return _language;
            }
        }

        /// <summary>
        /// kinds and language are kept exactly as passed. No default language or empty-kinds
        /// handling is applied here.
        /// </summary>
        public GetPluginsExtendedRequestObject(int requestId, Guid[] kinds, string language)
            : base(requestId)
        {
            _kinds = kinds;
            _language = language;
        }
    }

    /// <summary>
    /// Has no parameters beyond the request id, matching GetPlugInItems, which takes no arguments.
    /// </summary>
    public class GetPlugInItemsRequestObject : RequestObject
    {
        public GetPlugInItemsRequestObject(int requestId)
            : base(requestId)
        {
        }
    }

    /// <summary>
    /// Has the same kinds and language pair as the plug-ins holder, for the plug-in items variant
    /// of the Extended call.
    /// </summary>
    public class GetPluginItemsExtendedRequestObject : RequestObject
    {
        private Guid[] _kinds;
        private string _language;

        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        public Guid[] Kinds
        {
            get
            {
                return _kinds;
            }
        }
        public string Language
        {
            get
            {
                return _language;
            }
        }

        public GetPluginItemsExtendedRequestObject(int requestId, Guid[] kinds, string language)
            : base(requestId)
        {
            _kinds = kinds;
            _language = language;
        }
    }

    /// <summary>
    /// timeout is an int with no unit or range enforced here, and timestamp is stored as a DateTime
    /// copy.
    /// </summary>
    public class GetPlugInItemChangesRequestObject : RequestObject
    {
        private DateTime _timestamp;
        private int _timeout;

        public DateTime Timestamp
        {
            get
            {
                return _timestamp;
            }
        }
        public int Timeout
        {
            get
            {
                return _timeout;
            }
        }

        public GetPlugInItemChangesRequestObject(int requestId, DateTime timestamp, int timeout)
            : base(requestId)
        {
            _timestamp = timestamp;
            _timeout = timeout;
        }
    }

    /// <summary>
    /// Combines the change request with the kinds and language filter, in
    /// GetPluginItemChangesExtended's order: timestamp, timeout, kinds, language.
    /// </summary>
    public class GetPluginItemChangesExtendedRequestObject : RequestObject
    {
        private DateTime _timestamp;
        private int _timeout;
        private Guid[] _kinds;
        private string _language;

        public DateTime Timestamp
        {
            get
            {
                return _timestamp;
            }
        }
        public int Timeout
        {
            get
            {
                return _timeout;
            }
        }
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        public Guid[] Kinds
        {
            get
            {
                return _kinds;
            }
        }
        public string Language
        {
            get
            {
                return _language;
            }
        }

        public GetPluginItemChangesExtendedRequestObject(int requestId, DateTime timestamp, int timeout, Guid[] kinds, string language)
            : base(requestId)
        {
            _timestamp = timestamp;
            _timeout = timeout;
            _kinds = kinds;
            _language = language;
        }
    }

    /// <summary>
    /// Holds the three identifiers that ActivatePlugInAction forwards. typeId is a Guid, while the
    /// item and action ids are strings that are not checked.
    /// </summary>
    public class ActivatePlugInActionRequestObject : RequestObject
    {
        private Guid _typeId;
        private string _itemId;
        private string _actionId;

        public Guid TypeId
        {
            get
            {
                return _typeId;
            }
        }
        public string ItemId
        {
            get
            {
                return _itemId;
            }
        }
        public string ActionId
        {
            get
            {
                return _actionId;
            }
        }

        public ActivatePlugInActionRequestObject(int requestId, Guid typeId, string itemId, string actionId)
            : base(requestId)
        {
            _typeId = typeId;
            _itemId = itemId;
            _actionId = actionId;
        }
    }

    /// <summary>
    /// Both identifiers are Guids and are stored as values. Guid.Empty is kept like any other
    /// value.
    /// </summary>
    public class GetIconDataRequestObject : RequestObject
    {
        private Guid _type;
        private Guid _iconId;

        public Guid Type
        {
            get
            {
                return _type;
            }
        }
        public Guid IconId
        {
            get
            {
                return _iconId;
            }
        }

        public GetIconDataRequestObject(int requestId, Guid type, Guid iconId)
            : base(requestId)
        {
            _type = type;
            _iconId = iconId;
        }
    }

    /// <summary>
    /// The Types array is kept and returned by reference, the same as the kinds arrays. timeout and
    /// timestamp are stored without any checks.
    /// </summary>
    public class GetTypeChangedRequestObject : RequestObject
    {
        private Guid[] _types;
        private DateTime _timestamp;
        private int _timeout;

        public Guid[] Types
        {
            get
            {
                return _types;
            }
        }
        public DateTime Timestamp
        {
            get
            {
                return _timestamp;
            }
        }
        public int Timeout
        {
            get
            {
                return _timeout;
            }
        }

        public GetTypeChangedRequestObject(int requestId, Guid[] types, DateTime timestamp, int timeout)
            : base(requestId)
        {
            _types = types;
            _timestamp = timestamp;
            _timeout = timeout;
        }
    }

    /// <summary>
    /// The parameter order matches GetVisualElementChanges: the two flags first, then id, timestamp
    /// and timeout.
    /// </summary>
    public class GetVisualElementChangesRequestObject : RequestObject
    {
        private bool _includeSubElementChanges;
        private bool _ignoreCleanup;
        private string _id;
        private DateTime _timestamp;
        private int _timeout;

        public bool IncludeSubElementChanges
        {
            get
            {
                return _includeSubElementChanges;
            }
        }
        public bool IgnoreCleanup
        {
            get
            {
                return _ignoreCleanup;
            }
        }
        public string Id
        {
            get
            {
                return _id;
            }
        }
        public DateTime Timestamp
        {
            get
            {
                return _timestamp;
            }
        }
        public int Timeout
        {
            get
            {
                return _timeout;
            }
        }

        /// <summary>
        /// includeSubElementChanges and ignoreCleanup are adjacent booleans, so swapping them at a
        /// call site compiles without any warning. Keep this order in step with
        /// GetVisualElementChanges.
        /// </summary>
        public GetVisualElementChangesRequestObject(int requestId, bool includeSubElementChanges, bool ignoreCleanup, string id, DateTime timestamp, int timeout)
            : base(requestId)
        {
            _includeSubElementChanges = includeSubElementChanges;
            _ignoreCleanup = ignoreCleanup;
            _id = id;
            _timestamp = timestamp;
            _timeout = timeout;
        }
    }

#endregion

}
