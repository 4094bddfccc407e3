using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using VideoOS.Platform.AccessControl.Internal.Util;

namespace VideoOS.Platform.AccessControl.Elements
{
    /// <summary>
    /// Abstract base class for Access Control elements that are sent to and from servers.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "")]
    public abstract class ACElement
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ACElement"/> class.
        /// </summary>
        /// <param name="id">The ID.</param>
        /// <param name="name">The name.</param>
        /// <param name="iconKey">The icon key.</param>
        /// <param name="properties">The properties.</param>
        public ACElement(string id, string name, string iconKey, IEnumerable<Plugin.ACProperty> properties)
        {
            Id = id;
            Name = name;
            IconKey = iconKey;
            // The caller's sequence is copied into a new list and wrapped read-only, so later
            // changes to that sequence are not seen here. A null argument becomes an empty
            // collection, so Properties is never null after construction.
            Properties = new ReadOnlyCollection<Plugin.ACProperty>(properties != null ? properties.ToList() : new List<Plugin.ACProperty>());
        }

        /// <summary>
        /// Called after deserialization has been performed.
        /// </summary>
        /// <param name="context">The streaming context.</param>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // The data contract serializer does not run constructors. A payload without Properties
            // would leave it null, so this restores the constructor's rule that the collection is
            // never null.
            if (Properties == null)
            {
                Properties = new ReadOnlyCollection<Plugin.ACProperty>(new List<Plugin.ACProperty>());
            }            
        }

        /// <summary>
        /// Gets the ID.
        /// </summary>
        [DataMember]
        public string Id { get; private set; }
        /// <summary>
        /// Gets the name.
        /// </summary>
        [DataMember]
        public string Name { get; private set; }
        /// <summary>
        /// Gets the icon key.
        /// </summary>
        [DataMember]
        public string IconKey { get; private set; }
        /// <summary>
        /// Gets the properties.
        /// </summary>
        [DataMember]
        public IEnumerable<Plugin.ACProperty> Properties { get; private set; }

        /// <summary>
        /// Determines whether the specified <see cref="object"/>, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object"/> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // The class does not overload ==, so this is a reference check. The same instance is
            // equal without walking the property collections.
            if (this == obj)
            {
                return true;
            }
            // Any ACElement subtype passes here. The derived overrides cast to their own type
            // first, so mixed subtypes are rejected before reaching this point.
            var rhs = obj as ACElement;
            if (rhs == null)
            {
                return false;
            }

            // String != is an ordinal value comparison, so two null Ids are equal.
            if (Id != rhs.Id)
            {
                return false;
            }
            if (Name != rhs.Name)
            {
                return false;
            }

            // Properties are compared as multisets, so order is ignored but duplicate counts must
            // match. For example, {a, a, b} equals {b, a, a} but not {a, b}.
            if (!CompareCollections(Properties, rhs.Properties))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            // Only Id is hashed. Equals requires equal Ids, so equal elements always share a hash
            // code, and elements differing only in Name or properties share one too.
            return Id.GetHashCode();
        }

        /// <summary>
        /// Compares the collections.
        /// </summary>
        /// <typeparam name="T">Type of objects in the collections.</typeparam>
        /// <param name="first">The first collection.</param>
        /// <param name="second">The second collection.</param>
        /// <returns>True if the collections contains the same objects, otherwise false.</returns>
        protected internal static bool CompareCollections<T>(IEnumerable<T> first, IEnumerable<T> second)
        {
            // Both arguments are enumerated, so neither may be null unless both are the same
            // reference.
            return CollectionComparisonUtil.MultisetCompare(first, second);         
        }
    }

    /// <summary>
    /// Abstract base class for Access Control instances that are sent to and from servers.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "")]
    public abstract class ACInstance : ACElement
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ACInstance"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="name">The name.</param>
        /// <param name="iconKey">The icon key.</param>
        /// <param name="properties">The properties.</param>
        /// <param name="instanceTypeId">The instance type id.</param>
        public ACInstance(string id, string name, string iconKey, IEnumerable<Plugin.ACProperty> properties, string instanceTypeId)
            : base(id, name, iconKey, properties)
        {
            InstanceTypeId = instanceTypeId;
        }

        /// <summary>
        /// Called after deserialization has been performed.
        /// </summary>
        /// <param name="context">The streaming context.</param>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
        }

        /// <summary>
        /// Gets the instance type id.
        /// </summary>
        [DataMember]
        public string InstanceTypeId { get; private set; }

        /// <summary>
        /// Determines whether the specified <see cref="object"/>, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object"/> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // The type and InstanceTypeId checks run before base.Equals, so the string comparison
            // happens ahead of the property multiset walk.
            var rhs = obj as ACInstance;
            if (rhs == null)
            {
                return false;
            }

            if (InstanceTypeId != rhs.InstanceTypeId)
            {
                return false;
            }

            return base.Equals(obj);
        }
    }

    /// <summary>
    /// Abstract base class for Access Control operationable instances that are sent to and from servers.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "")]
    public abstract class ACOperationableInstance : ACInstance
    {
        private IEnumerable<string> _unsupportedCommandTypeIds;

        /// <summary>
        /// Initializes a new instance of the <see cref="ACOperationableInstance"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="name">The name.</param>
        /// <param name="iconKey">The icon key.</param>
        /// <param name="properties">The properties.</param>
        /// <param name="instanceTypeId">The instance type id.</param>
        /// <param name="unsupportedCommandTypeIds">The list of command type ids that are not supported by this instance.</param>
        public ACOperationableInstance(string id, string name, string iconKey, IEnumerable<Plugin.ACProperty> properties, string instanceTypeId, IEnumerable<string> unsupportedCommandTypeIds)
            : base(id, name, iconKey, properties, instanceTypeId)
        {
            // The same copy-and-wrap rule as Properties applies: null becomes an empty read-only
            // list.
            UnsupportedCommandTypeIds = new ReadOnlyCollection<string>(unsupportedCommandTypeIds != null ? unsupportedCommandTypeIds.ToList() : new List<string>());
        }

        /// <summary>
        /// Called after deserialization has been performed.
        /// </summary>
        /// <param name="context">The streaming context.</param>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // This restores a non-null empty list when the payload omits the member, because
            // constructors do not run on deserialization.
            if (UnsupportedCommandTypeIds == null)
            {
                UnsupportedCommandTypeIds = new ReadOnlyCollection<string>(new List<string>());
            }
        }

        /// <summary>
        /// Gets the list of command type ids that are not supported by this instance.
        /// </summary>
        [DataMember]
        public IEnumerable<string> UnsupportedCommandTypeIds { get; set; }

        /// <summary>
        /// Gets or sets whether this instance is enabled in the surveillance system (by its configuration and licenses).
        /// True unless the surveillance system disables it.
        /// </summary>
        [DataMember]
        public bool IsEnabled { get; set; } = true;

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            var rhs = obj as ACOperationableInstance;
            if (rhs == null)
            {
                return false;
            }

            // Unsupported command ids are compared as a multiset, so their order does not affect
            // equality.
            if (!CompareCollections(UnsupportedCommandTypeIds, rhs.UnsupportedCommandTypeIds))
            {
                return false;
            }

            return base.Equals(obj);
        }
    }

    /// <summary>
    /// Abstract base class for Access Control types that are sent to and from servers.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "")]
    public abstract class ACType : ACElement
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ACType"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="name">The name.</param>
        /// <param name="iconKey">The icon key.</param>
        /// <param name="properties">The properties.</param>
        /// <param name="categories">The categories.</param>
        public ACType(string id, string name, string iconKey, IEnumerable<Plugin.ACProperty> properties, IEnumerable<string> categories)
            : base(id, name, iconKey, properties)
        {
            // Categories follow the same copy-and-wrap rule, and null becomes empty.
            Categories = new ReadOnlyCollection<string>(categories != null ? categories.ToList() : new List<string>());
        }

        /// <summary>
        /// Called after deserialization has been performed.
        /// </summary>
        /// <param name="context">The streaming context.</param>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // This keeps Categories non-null when the payload omits it.
            if (Categories == null)
            {
                Categories = new ReadOnlyCollection<string>(new List<string>());
            }
        }

        /// <summary>
        /// Gets the categories.
        /// </summary>
        [DataMember]
        public IEnumerable<string> Categories { get; private set; }

        /// <summary>
        /// Determines whether the specified <see cref="object"/>, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object"/> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            var rhs = obj as ACType;
            if (rhs == null)
            {
                return false;
            }

            // Categories are compared as a multiset, ignoring order.
            if (!CompareCollections(Categories, rhs.Categories))
            {
                return false;
            }

            return base.Equals(obj);
        }
    }

    /// <summary>
    /// Abstract base class for Access Control operationable types that are sent to and from servers.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "")]
    public abstract class ACOperationableType : ACType
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ACOperationableType"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="name">The name.</param>
        /// <param name="iconKey">The icon key.</param>
        /// <param name="properties">The properties.</param>
        /// <param name="categories">The categories.</param>
        /// <param name="stateTypeIds">The state type ids.</param>
        /// <param name="commandTypeIds">The command type ids.</param>
        /// <param name="eventTypeIds">The event type ids.</param>
        public ACOperationableType(string id, string name, string iconKey, IEnumerable<Plugin.ACProperty> properties, IEnumerable<string> categories, IEnumerable<string> stateTypeIds, IEnumerable<string> commandTypeIds, IEnumerable<string> eventTypeIds)
            : base(id, name, iconKey, properties, categories)
        {
            // Each id list is copied and wrapped read-only, and null becomes empty. All three
            // lists are therefore never null after construction.
            StateTypeIds = new ReadOnlyCollection<string>(stateTypeIds != null ? stateTypeIds.ToList() : new List<string>());
            CommandTypeIds = new ReadOnlyCollection<string>(commandTypeIds != null ? commandTypeIds.ToList() : new List<string>());
            EventTypeIds = new ReadOnlyCollection<string>(eventTypeIds != null ? eventTypeIds.ToList() : new List<string>());
        }

        /// <summary>
        /// Called after deserialization has been performed.
        /// </summary>
        /// <param name="context">The streaming context.</param>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // Each list is restored independently, so a payload missing any one of them still
            // yields three non-null lists.
            if (StateTypeIds == null)
            {
                StateTypeIds = new ReadOnlyCollection<string>(new List<string>());
            }
            if (CommandTypeIds == null)
            {
                CommandTypeIds = new ReadOnlyCollection<string>(new List<string>());
            }
            if (EventTypeIds == null)
            {
                EventTypeIds = new ReadOnlyCollection<string>(new List<string>());
            }
        }

        /// <summary>
        /// Gets the type ids of available states.
        /// </summary>
        [DataMember]
        public IEnumerable<string> StateTypeIds { get; private set; }

        /// <summary>
        /// Gets the type ids of available commands.
        /// </summary>
        [DataMember]
        public IEnumerable<string> CommandTypeIds { get; private set; }

        /// <summary>
        /// Gets the type ids of available events.
        /// </summary>
        [DataMember]
        public IEnumerable<string> EventTypeIds { get; private set; }

        /// <summary>
        /// Determines whether the specified <see cref="object"/>, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object"/> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            var rhs = obj as ACOperationableType;
            if (rhs == null)
            {
                return false;
            }

            // All three id lists are compared as multisets. The first mismatch returns false
            // before the base comparisons run.
            if (!CompareCollections(StateTypeIds, rhs.StateTypeIds))
            {
                return false;
            }
            if (!CompareCollections(CommandTypeIds, rhs.CommandTypeIds))
            {
                return false;
            }
            if (!CompareCollections(EventTypeIds, rhs.EventTypeIds))
            {
                return false;
            }

            return base.Equals(obj);
        }
    }

    /// <summary>
    /// Represents an Access Control Server type that are sent to and from servers.
    /// </summary>
    /// /// <seealso cref="VideoOS.Platform.AccessControl.Elements.ACOperationableType" />
    [Serializable]
    [DataContract(Namespace = "")]
    public sealed class ACServerType : ACOperationableType
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ACServerType"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="name">The name.</param>
        /// <param name="iconKey">The icon key.</param>
        /// <param name="properties">The properties.</param>
        /// <param name="categories">The categories.</param>
        /// <param name="stateTypeIds">The state type ids.</param>
        /// <param name="commandTypeIds">The command type ids.</param>
        /// <param name="eventTypeIds">The event type ids.</param>
        public ACServerType(string id, string name, string iconKey, IEnumerable<Plugin.ACProperty> properties, IEnumerable<string> categories, IEnumerable<string> stateTypeIds, IEnumerable<string> commandTypeIds, IEnumerable<string> eventTypeIds)
            : base(id, name, iconKey, properties, categories, stateTypeIds, commandTypeIds, eventTypeIds)
        {
        }

        /// <summary>
        /// Called after deserialization has been performed.
        /// </summary>
        /// <param name="context">The streaming context.</param>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Each sealed leaf type checks its own type. An ACServerType therefore never equals an
            // ACUnitType with identical fields, even though both derive from ACOperationableType.
            var rhs = obj as ACServerType;
            if (rhs == null)
            {
                return false;
            }
            return base.Equals(obj);
        }
    }

    /// <summary>
    /// Represents an Access Control Server instance that are sent to and from servers.
    /// </summary>
    /// <seealso cref="VideoOS.Platform.AccessControl.Elements.ACOperationableInstance" />
    [Serializable]
    [DataContract(Namespace = "")]
    public sealed class ACServer : ACOperationableInstance
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ACServer"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="name">The name.</param>
        /// <param name="iconKey">The icon key.</param>
        /// <param name="properties">The properties.</param>
        /// <param name="instanceTypeId">The instance type id.</param>
        public ACServer(string id, string name, string iconKey, IEnumerable<Plugin.ACProperty> properties, string instanceTypeId)
            : this(id, name, iconKey, properties, instanceTypeId, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ACServer" /> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="name">The name.</param>
        /// <param name="iconKey">The icon key.</param>
        /// <param name="properties">The properties.</param>
        /// <param name="instanceTypeId">The instance type id.</param>
        /// <param name="unsupportedCommandTypeIds">The unsupported command type ids.</param>
        public ACServer(string id, string name, string iconKey, IEnumerable<Plugin.ACProperty> properties, string instanceTypeId, IEnumerable<string> unsupportedCommandTypeIds)
            : base(id, name, iconKey, properties, instanceTypeId, unsupportedCommandTypeIds)
        {
        }

        /// <summary>
        /// Called after deserialization has been performed.
        /// </summary>
        /// <param name="context">The streaming context.</param>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // An ACServer never equals an ACUnit, even though both share the
            // ACOperationableInstance fields.
            var rhs = obj as ACServer;
            if (rhs == null)
            {
                return false;
            }
            return base.Equals(obj);
        }
    }

    /// <summary>
    /// Represents an Access Control Command type that are sent to and from servers.
    /// </summary>
    /// <seealso cref="VideoOS.Platform.AccessControl.Elements.ACType" />
    [Serializable]
    [DataContract(Namespace = "")]
    public sealed class ACCommandType : ACType
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ACCommandType"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="name">The name.</param>
        /// <param name="iconKey">The icon key.</param>
        /// <param name="properties">The properties.</param>
        /// <param name="categories">The categories.</param>
        /// <param name="order">The order.</param>
        public ACCommandType(string id, string name, string iconKey, IEnumerable<Plugin.ACProperty> properties, IEnumerable<string> categories, int order)
            : base(id, name, iconKey, properties, categories)
        {
            // Order takes part in equality, so two command types differing only in Order are
            // unequal.
            Order = order;
        }

        /// <summary>
        /// Called after deserialization has been performed.
        /// </summary>
        /// <param name="context">The streaming context.</param>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
        }

        /// <summary>
        /// Gets the order.
        /// </summary>
        [DataMember]
        public int Order { get; private set; }

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            var rhs = obj as ACCommandType;
            if (rhs == null)
            {
                return false;
            }
            if (Order != rhs.Order)
            {
                return false;
            }
            return base.Equals(obj);
        }
    }

    /// <summary>
    /// Represents an Access Control Event type that are sent to and from servers.
    /// </summary>
    /// <seealso cref="VideoOS.Platform.AccessControl.Elements.ACType" />
    [Serializable]
    [DataContract(Namespace = "")]
    public sealed class ACEventType : ACType
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ACEventType"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="name">The name.</param>
        /// <param name="iconKey">The icon key.</param>
        /// <param name="properties">The properties.</param>
        /// <param name="categories">The categories.</param>
        public ACEventType(string id, string name, string iconKey, IEnumerable<Plugin.ACProperty> properties, IEnumerable<string> categories)
            : base(id, name, iconKey, properties, categories)
        {
        }

        /// <summary>
        /// Called after deserialization has been performed.
        /// </summary>
        /// <param name="context">The streaming context.</param>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
        }

        /// <summary>
        /// Gets or sets whether events of this type are enabled in the surveillance system; false when the type is mapped to the "ignore" category.
        /// </summary>
        [DataMember]
        public bool IsEnabled { get; set; } = true;

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            var rhs = obj as ACEventType;
            if (rhs == null)
            {
                return false;
            }
            return base.Equals(obj);
        }
    }

    /// <summary>
    /// Represents an Access Control State type that are sent to and from servers.
    /// </summary>
    /// <seealso cref="VideoOS.Platform.AccessControl.Elements.ACType" />
    [Serializable]
    [DataContract(Namespace = "")]
    public sealed class ACStateType : ACType
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ACStateType"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="name">The name.</param>
        /// <param name="iconKey">The icon key.</param>
        /// <param name="properties">The properties.</param>
        /// <param name="categories">The categories.</param>
        public ACStateType(string id, string name, string iconKey, IEnumerable<Plugin.ACProperty> properties, IEnumerable<string> categories)
            : base(id, name, iconKey, properties, categories)
        {
        }

        /// <summary>
        /// Called after deserialization has been performed.
        /// </summary>
        /// <param name="context">The streaming context.</param>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            var rhs = obj as ACStateType;
            if (rhs == null)
            {
                return false;
            }
            return base.Equals(obj);
        }
    }

    /// <summary>
    /// Represents an Access Control Unit instance that are sent to and from servers.
    /// </summary>
    /// <seealso cref="VideoOS.Platform.AccessControl.Elements.ACOperationableInstance" />
    [Serializable]
    [DataContract(Namespace = "")]
    public sealed class ACUnit : ACOperationableInstance
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ACUnit"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="name">The name.</param>
        /// <param name="iconKey">The icon key.</param>
        /// <param name="properties">The properties.</param>
        /// <param name="instanceTypeId">The instance type id.</param>
        /// <param name="parentUnitId">The parent unit id.</param>
        public ACUnit(string id, string name, string iconKey, IEnumerable<Plugin.ACProperty> properties, string instanceTypeId, string parentUnitId)
            : this(id, name, iconKey, properties, instanceTypeId, parentUnitId, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ACUnit"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="name">The name.</param>
        /// <param name="iconKey">The icon key.</param>
        /// <param name="properties">The properties.</param>
        /// <param name="instanceTypeId">The instance type id.</param>
        /// <param name="parentUnitId">The parent unit id.</param>
        /// <param name="unsupportedCommandTypeIds">The list of command type ids that are not supported by this instance.</param>
        public ACUnit(string id, string name, string iconKey, IEnumerable<Plugin.ACProperty> properties, string instanceTypeId, string parentUnitId, IEnumerable<string> unsupportedCommandTypeIds)
            : base(id, name, iconKey, properties, instanceTypeId, unsupportedCommandTypeIds)
        {
            // ParentUnitId is stored as given and may be null.
            ParentUnitId = parentUnitId;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ACUnit"/> class with its position.
        /// </summary>
        public ACUnit(string id, string name, string iconKey, double? latitude, double? longitude, IEnumerable<Plugin.ACProperty> properties, string instanceTypeId, string parentUnitId, IEnumerable<string> unsupportedCommandTypeIds)
            : this(id, name, iconKey, properties, instanceTypeId, parentUnitId, unsupportedCommandTypeIds)
        {
            SetPosition(latitude, longitude);
        }

        /// <summary>
        /// Called after deserialization has been performed.
        /// </summary>
        /// <param name="context">The streaming context.</param>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
        }

        /// <summary>
        /// Gets the parent unit id.
        /// </summary>
        [DataMember]
        public string ParentUnitId { get; private set; }

        /// <summary>
        /// Gets the latitude of the unit's position, or null when it has none.
        /// </summary>
        [DataMember]
        public double? Latitude { get; private set; }

        /// <summary>
        /// Gets the longitude of the unit's position, or null when it has none.
        /// </summary>
        [DataMember]
        public double? Longitude { get; private set; }

        /// <summary>
        /// Gets the position of the unit as "latitude, longitude" (invariant culture), or null when it has none.
        /// </summary>
        public string GisPoint
        {
            get { return Latitude.HasValue && Longitude.HasValue ? string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}, {1}", Latitude, Longitude) : null; }
        }

        /// <summary>
        /// Sets the position of the unit.
        /// </summary>
        /// <param name="latitude">The latitude.</param>
        /// <param name="longitude">The longitude.</param>
        public void SetPosition(double? latitude, double? longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        /// <summary>
        /// Whether a position lies on the globe: a latitude within [-90, 90] and a longitude within [-180, 180] degrees.
        /// </summary>
        public static bool ValidatePosition(double latitude, double longitude)
        {
            return latitude >= -90 && latitude <= 90 && longitude >= -180 && longitude <= 180;
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            var rhs = obj as ACUnit;
            if (rhs == null)
            {
                return false;
            }

            // Two null parent ids compare equal.
            if (ParentUnitId != rhs.ParentUnitId)
            {
                return false;
            }
            return base.Equals(obj);            
        }
    }

    /// <summary>
    /// Represents an Access Control Unit type that are sent to and from servers.
    /// </summary>
    /// <seealso cref="VideoOS.Platform.AccessControl.Elements.ACOperationableType" />
    [Serializable]
    [DataContract(Namespace = "")]
    public sealed class ACUnitType : ACOperationableType
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ACUnitType" /> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="name">The name.</param>
        /// <param name="iconKey">The icon key.</param>
        /// <param name="properties">The properties.</param>
        /// <param name="categories">The categories.</param>
        /// <param name="stateTypeIds">The state type ids.</param>
        /// <param name="commandTypeIds">The command type ids.</param>
        /// <param name="eventTypeIds">The event type ids.</param>
        public ACUnitType(string id, string name, string iconKey, IEnumerable<Plugin.ACProperty> properties, IEnumerable<string> categories, IEnumerable<string> stateTypeIds, IEnumerable<string> commandTypeIds, IEnumerable<string> eventTypeIds)
            : base(id, name, iconKey, properties, categories, stateTypeIds, commandTypeIds, eventTypeIds)
        {
        }

        /// <summary>
        /// Called after deserialization has been performed.
        /// </summary>
        /// <param name="context">The streaming context.</param>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            var rhs = obj as ACUnitType;
            if (rhs == null)
            {
                return false;
            }
            return base.Equals(obj);
        }
    }
}
