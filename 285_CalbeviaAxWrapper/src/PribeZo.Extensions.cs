/*
 * Supplies hash sets and equality comparers for VideoOS platform items, FQIDs and server ids.
 * ItemSet and ServerIdSet are HashSets that default to comparers from Comparers, so membership is
 * decided by FQID equality or ServerId equality. Each set also adds a Guid indexer that scans its
 * members. For each type, Comparers holds a whole-value comparer and one keyed on a single Guid,
 * and each comparer is kept as one shared static instance. Every comparer treats a null argument,
 * or an item with a null FQID, as unequal to everything, including another null. BuildAllItemsSet
 * fills an ItemSet through this path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UserContext = VideoOS.Platform.UserContext;
using Configuration = VideoOS.Platform.Configuration;
using FQID = VideoOS.Platform.FQID;
using ItemHierarchy = VideoOS.Platform.ItemHierarchy;
using FolderType = VideoOS.Platform.FolderType;
using HasChildren = VideoOS.Platform.HasChildren;
using HasRelated = VideoOS.Platform.HasRelated;
using Item = VideoOS.Platform.Item;
using Kind = VideoOS.Platform.Kind;
using ServerId = VideoOS.Platform.ServerId;
using SDKEnvironmentManager = VideoOS.Platform.SDK.Platform.SDKEnvironmentManager;
using SDKConfiguration = VideoOS.Platform.SDK.Platform.SDKConfiguration;
using Message = VideoOS.Platform.Messaging.Message;
using EnvironmentManager = VideoOS.Platform.EnvironmentManager;
using EnvironmentSDK = VideoOS.Platform.SDK.Environment;
using Login = VideoOS.Platform.Login;
using LoginSettings = VideoOS.Platform.Login.LoginSettings;
using Config = VideoOS.Platform.SDK.Config;
using ServerTypes = VideoOS.Platform.SDK.Config.ServerTypes;
using ISystemInfo = VideoOS.Platform.SDK.Config.ISystemInfo;
using SystemInfo = VideoOS.Platform.SDK.Config.SystemInfo;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SM = System.ServiceModel;
using SR = System.Runtime;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Calbevia.AxWrapper.Extensions;

namespace Calbevia.AxWrapper
{
    internal static partial class PribeZo
    {

        /// <summary>
        /// Its constructors are protected and every one takes a comparer, so a derived set always
        /// decides how its elements match.
        /// </summary>
        public abstract class ComparedSet<T> : HashSet<T>
        {
            protected ComparedSet(IEqualityComparer<T> comparer) : base(comparer) { }

            protected ComparedSet(IEnumerable<T> collection, IEqualityComparer<T> comparer) : base(collection, comparer) { }

            // Without a protected constructor that takes these args, we can't serialize (e.g. JsonConvert.Serialize(set)).
            protected ComparedSet(SerializationInfo info, StreamingContext context) : base(info, context) { }
        }

        [Serializable]
        public class ItemSet : ComparedSet<Item>
        {
            /// <summary>
            /// The default comparer matches items by whole FQID, so two Item objects with equal
            /// FQIDs take one slot. HashSet.Add ignores the second one and keeps the first.
            /// </summary>
            public ItemSet() : this(Comparers.Item.Default) { }
            public ItemSet(IEnumerable<Item> collection) : this(collection, Comparers.Item.Default) { }
            public ItemSet(IEqualityComparer<Item> comparer) : base(comparer) { }
            public ItemSet(IEnumerable<Item> collection, IEqualityComparer<Item> comparer) : base(collection, comparer) { }

            // Without a protected constructor that takes these args, we can't serialize (e.g. JsonConvert.Serialize(set)).
            protected ItemSet(SerializationInfo info, StreamingContext context) : base(info, context) { }

            /// <summary>
            /// Does a linear scan on ObjectId alone, not through the set's comparer. Because the
            /// set removes duplicates by full FQID, several members can share one ObjectId. The one
            /// returned is whichever enumeration reaches first, and the result is null when nothing
            /// matches.
            /// </summary>
            public Item this[Guid objectId]
            {
                get { return this.FirstOrDefault(item => item.FQID.ObjectId == objectId); }
            }
        }

        [Serializable]
        public class ServerIdSet : ComparedSet<ServerId>
        {
            /// <summary>
            /// Default matching relies on ServerId's own Equals and GetHashCode. Pass
            /// Comparers.ServerId.ById to match on Id alone.
            /// </summary>
            public ServerIdSet() : this(Comparers.ServerId.Default) { }
            public ServerIdSet(IEnumerable<ServerId> collection) : this(collection, Comparers.ServerId.Default) { }
            public ServerIdSet(IEqualityComparer<ServerId> comparer) : base(comparer) { }
            public ServerIdSet(IEnumerable<ServerId> collection, IEqualityComparer<ServerId> comparer) : base(collection, comparer) { }

            // Without a protected constructor that takes these args, we can't serialize (e.g. JsonConvert.Serialize(set)).
            protected ServerIdSet(SerializationInfo info, StreamingContext context) : base(info, context) { }

            /// <summary>
            /// Does a linear scan on Id and returns null when no member matches.
            /// </summary>
            public ServerId this[Guid id]
            {
                get { return this.FirstOrDefault(item => item.Id == id); }
            }
        }

        public static class Comparers
        {
            public static class Fqid
            {
                /// <summary>
                /// Delegates to FQID.Equals after rejecting nulls, so Equals(null, null) returns
                /// false rather than true.
                /// </summary>
                private sealed class FqidEqualsComparer : IEqualityComparer<FQID>
                {
                    public bool Equals(FQID x, FQID y)
                    {
                        if (x == null || y == null)
                            return false;

                        return x.Equals(y);
                    }

                    public int GetHashCode(FQID obj)
                    {
                        return obj.GetHashCode();
                    }
                }

                /// <summary>
                /// Two FQIDs match when their ObjectId Guids are equal, whatever else differs.
                /// Hashing uses the same Guid, so any matching pair hashes alike, as HashSet and
                /// Dictionary require.
                /// </summary>
                private sealed class FqidObjectIdComparer : IEqualityComparer<FQID>
                {
                    public bool Equals(FQID x, FQID y)
                    {
                        if (x == null || y == null)
                            return false;

                        return x.ObjectId == y.ObjectId;
                    }

                    public int GetHashCode(FQID obj)
                    {
                        return obj.ObjectId.GetHashCode();
                    }
                }

                private static readonly FqidEqualsComparer _byInstanceEquality = new FqidEqualsComparer();
                private static readonly FqidObjectIdComparer _byObjectId = new FqidObjectIdComparer();

                /// <summary>
                /// Default and ByInstanceEquality return the same instance.
                /// </summary>
                public static IEqualityComparer<FQID> Default { get { return _byInstanceEquality; } }
                public static IEqualityComparer<FQID> ByInstanceEquality { get { return _byInstanceEquality; } }
                public static IEqualityComparer<FQID> ByObjectId { get { return _byObjectId; } }
            }

            public static class Item
            {
                private sealed class ItemFqidComparer : IEqualityComparer<global::VideoOS.Platform.Item>
                {
                    public bool Equals(global::VideoOS.Platform.Item x, global::VideoOS.Platform.Item y)
                    {
                        // An item whose FQID is null never compares equal, not even to the same
                        // instance.
                        if (x == null || y == null || x.FQID == null || y.FQID == null)
                            return false;

                        return x.FQID.Equals(y.FQID);
                    }

                    public int GetHashCode(global::VideoOS.Platform.Item obj)
                    {
                        return obj.FQID.GetHashCode();
                    }
                }

                /// <summary>
                /// Keys on FQID.ObjectId, the same key BuildAllItemsMap uses for its dictionary.
                /// Items from different servers that share an ObjectId therefore collapse into one.
                /// </summary>
                private sealed class ItemObjectIdComparer : IEqualityComparer<global::VideoOS.Platform.Item>
                {
                    public bool Equals(global::VideoOS.Platform.Item x, global::VideoOS.Platform.Item y)
                    {
                        if (x == null || y == null || x.FQID == null || y.FQID == null)
                            return false;

                        return x.FQID.ObjectId == y.FQID.ObjectId;
                    }

                    public int GetHashCode(global::VideoOS.Platform.Item obj)
                    {
                        return obj.FQID.ObjectId.GetHashCode();
                    }
                }

                private static readonly ItemFqidComparer _byFqid = new ItemFqidComparer();
                private static readonly ItemObjectIdComparer _byObjectId = new ItemObjectIdComparer();

                /// <summary>
                /// Default is the FQID comparer, and it is the one ItemSet's constructors use when
                /// no comparer is passed.
                /// </summary>
                public static IEqualityComparer<global::VideoOS.Platform.Item> Default { get { return _byFqid; } }
                public static IEqualityComparer<global::VideoOS.Platform.Item> ByFqid { get { return _byFqid; } }
                public static IEqualityComparer<global::VideoOS.Platform.Item> ByObjectId { get { return _byObjectId; } }
            }

            public static class ServerId
            {
                private sealed class ServerIdComparer : IEqualityComparer<global::VideoOS.Platform.ServerId>
                {
                    public bool Equals(global::VideoOS.Platform.ServerId x, global::VideoOS.Platform.ServerId y)
                    {
                        if (x == null || y == null)
                            return false;

                        return x.Equals(y);
                    }

                    public int GetHashCode(global::VideoOS.Platform.ServerId obj)
                    {
                        return obj.GetHashCode();
                    }
                }

                /// <summary>
                /// Matches on the Id Guid, which is the same key ServerIdSet's indexer searches by.
                /// </summary>
                private sealed class ServerIdByIdComparer : IEqualityComparer<global::VideoOS.Platform.ServerId>
                {
                    public bool Equals(global::VideoOS.Platform.ServerId x, global::VideoOS.Platform.ServerId y)
                    {
                        if (x == null || y == null)
                            return false;

                        return x.Id == y.Id;
                    }

                    public int GetHashCode(global::VideoOS.Platform.ServerId obj)
                    {
                        return obj.Id.GetHashCode();
                    }
                }

                private static readonly ServerIdComparer _default = new ServerIdComparer();
                private static readonly ServerIdByIdComparer _byId = new ServerIdByIdComparer();

                public static IEqualityComparer<global::VideoOS.Platform.ServerId> Default { get { return _default; } }
                public static IEqualityComparer<global::VideoOS.Platform.ServerId> ById { get { return _byId; } }
            }
        }
    }
}
