/*
 * Describes a selectable event source, either an item or a folder, with an id and a parent id that
 * link sources into a tree. Folder ids and parent ids are the object id XORed byte by byte with
 * the folder kind. The same object id under two folder kinds therefore gives two distinct ids, and
 * a child's Parent equals the Id of the folder source built from its parent id with the same kind.
 * Equality and hash use Id only.
 */
using System;
using System.Linq;

using VideoOS.Platform;

namespace VideoOS.EventServer.Events.Domain.RuleItems
{
    public class EventSource : IEquatable<EventSource>
    {
        public EventSource(FQID fqid, string name, bool isFolder, Guid folderKind, bool rootFolder)
            : this(fqid, name, Guid.Empty, isFolder, folderKind, rootFolder)
        {
        }

        public EventSource(FQID fqid, string name, Guid subKindId, bool isFolder, Guid folderKind, bool rootFolder)
        {
            FQID = fqid;
            Name = name;
            SubKindId = subKindId;
            IsFolder = isFolder;
            FolderKind = folderKind;
            if (isFolder)
            {
                Id = GenerateId(fqid.ObjectId, folderKind);
            }
            else
            {
                Id = fqid.ObjectId;
            }
            Parent = rootFolder ? Guid.Empty : GenerateId(fqid.ParentId, folderKind);
        }

        public FQID FQID { get; }
        public string Name { get; }
        public Guid FolderKind { get; }
        public Guid SubKindId { get; }
        public bool IsFolder { get; }
        public Guid Id { get; }
        public Guid Parent { get; }

        /// <summary>
        /// Combines the two 16-byte arrays pairwise. For one byte, 0x0F ^ 0x03 = 0x0C.
        /// </summary>
        private static Guid GenerateId(Guid id, Guid kind)
        {
            return new Guid(id.ToByteArray().Zip(kind.ToByteArray(), (x, y) => (byte)(x ^ y)).ToArray());
        }

        public bool Equals(EventSource other)
        {
            if (other == null)
            {
                return false;
            }
            return Id.Equals(other.Id);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as EventSource);
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
}
