/*
 * Describes event sources, both folders and leaf items, for rule handling, plus small holders that
 * pair a kind or an event type with a sub filter. EventSource derives its Id and Parent Guids so
 * that folders of different kinds get distinct ids: a folder's Id and every non-root Parent are
 * the object Guid XORed byte by byte with the folder kind. Equality and hashing go by Id alone.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;

using VideoOS.Platform;

#pragma warning disable CA1506

using VideoOS.Platform.Data;

namespace VideoOS.EventServer.RuleItems
{
    internal class EventSource : IEquatable<EventSource>
    {
        public FQID FQID { get; private set; }
        public string Name { get; private set; }
        public Guid FolderKind { get; private set; }
        public Guid SubKindId { get; private set; }
        public bool IsFolder { get; private set; }
        public Guid Id { get; private set; }
        public Guid Parent { get; private set; }

        public EventSource(FQID fqid, string name, bool isFolder, Guid folderKind, bool rootFolder) : this(fqid, name, Guid.Empty, isFolder, folderKind, rootFolder)
        { }

        public EventSource(FQID fqid, string name, Guid subKindId, bool isFolder, Guid folderKind, bool rootFolder)
        {
            FQID = fqid;
            Name = name;
            SubKindId = subKindId;
            IsFolder = isFolder;
            FolderKind = folderKind;

            // A folder's Id uses the same XOR as a child's Parent, so a child whose ParentId
            // equals the folder's ObjectId, under the same folderKind, points at that folder's Id;
            // a leaf keeps its raw ObjectId.
            if (isFolder)
                Id = GenerateId(fqid.ObjectId, folderKind);
            else
                Id = fqid.ObjectId;

            Parent = rootFolder ? Guid.Empty : GenerateId(fqid.ParentId, folderKind);
        }

        private static Guid GenerateId(Guid id, Guid kind)
        {
            // Both byte arrays are 16 bytes, so Zip yields the 16 bytes the Guid constructor
            // needs; bytes 0x0F and 0xF0, for example, give 0xFF. XORing the result again with the
            // same kind restores id.
            Guid uid =
                new Guid(id
                    .ToByteArray()
                    .Zip(kind.ToByteArray(), (x, y) => (byte)(x ^ y))
                    .ToArray());
            return uid;
        }

        #region IEquatable<EventSource> Members
        public bool Equals(EventSource other)
        {
            if (other == null)
                return false;
            // Two sources with equal Id are equal even when their names or FQIDs differ.
            return this.Id.Equals(other.Id);
        }

        #endregion
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
    internal class SubFilterKind
    {
        internal Guid Kind { get; private set; }
        internal System.Collections.Generic.ICollection<Guid> SubFilter { get; private set; }

        internal SubFilterKind(Guid kind, System.Collections.Generic.ICollection<Guid> subFilter)
        {
            Kind = kind;
            SubFilter = subFilter;
        }
    }

    internal class EventTypeData
    {

        internal EventType EventType { get; private set; }
        internal Collection<Guid> SubFilter { get; private set; }

        internal EventTypeData(EventType eventType, Collection<Guid> subFilter)
        {
            EventType = eventType;
            SubFilter = subFilter;
        }
    }
}
#pragma warning restore
