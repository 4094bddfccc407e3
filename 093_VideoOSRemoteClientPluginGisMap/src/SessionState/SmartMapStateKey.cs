/*
 * Identifies one saved map state by pairing a workroom id with a view item id. Equality and
 * hashing cover both ids, so the struct can key a hash-based dictionary. A key whose two ids are
 * both Guid.Empty counts as empty.
 */
using System;

namespace VideoOS.RemoteClient.Plugin.GisMap.SessionState
{
    internal readonly struct SmartMapStateKey : IEquatable<SmartMapStateKey>
    {
        public SmartMapStateKey(Guid workroomId, Guid viewItemUniqueIdentifier)
        {
            WorkroomId = workroomId;
            ViewItemUniqueIdentifier = viewItemUniqueIdentifier;
        }

        public Guid WorkroomId { get; }
        public Guid ViewItemUniqueIdentifier { get; }

        /// <summary>
        /// Only both ids being empty makes the key empty; a key with one real id and one empty id
        /// is not empty.
        /// </summary>
        public bool IsEmpty => WorkroomId == Guid.Empty && ViewItemUniqueIdentifier == Guid.Empty;

        public bool Equals(SmartMapStateKey other)
        {
            return WorkroomId == other.WorkroomId &&
                   ViewItemUniqueIdentifier == other.ViewItemUniqueIdentifier;
        }

        public override bool Equals(object obj)
        {
            return obj is SmartMapStateKey other && Equals(other);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Uses the 17/31 multiply-add scheme over both ids, and unchecked lets the
                // arithmetic wrap on overflow. Keys that compare equal always produce equal
                // hashes.
                int hash = 17;
                hash = (hash * 31) + WorkroomId.GetHashCode();
                hash = (hash * 31) + ViewItemUniqueIdentifier.GetHashCode();
                return hash;
            }
        }

        public static bool operator ==(SmartMapStateKey left, SmartMapStateKey right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(SmartMapStateKey left, SmartMapStateKey right)
        {
            return !left.Equals(right);
        }
    }
}
