using System;
using System.Collections;
using System.Collections.Generic;
using System.DirectoryServices;

namespace VideoOS.Server.Admin.Utilities
{
    /// <summary>
    /// Contains entries of an active directory node.
    /// </summary>
    public class DirectoryEntriesWrapper : IEnumerable
    {
        DirectoryEntries entries;

        /// <summary>
        /// Creates a new wrapper for the specified entries.
        /// </summary>
        public DirectoryEntriesWrapper(DirectoryEntries entries)
        {

            this.entries = entries;

        }

        /// <summary>
        /// Returns the first entry that matches the specified schemaClassName and Name
        /// </summary>
        public virtual DirectoryEntryWrapper Find(string name, string schemaClassName)
        {
            // Every call builds a new wrapper and never returns a cached one.
            return new DirectoryEntryWrapper(entries.Find(name, schemaClassName));
        }

        public virtual DirectoryEntryWrapper Add(string name, string schemaClassName)
        {
            return new DirectoryEntryWrapper(entries.Add(name, schemaClassName));
        }

        public virtual void Remove(DirectoryEntryWrapper entry)
        {
            // A null entry raises ArgumentException, not ArgumentNullException.
            if (entry == null)
                throw new ArgumentException("Entry is null", "entry");
            
            // Removal uses the wrapped DirectoryEntry, so the wrapper passed in must not have been
            // disposed.
            entries.Remove(entry.Entry);

        }

        public virtual IEnumerator GetEnumerator()
        {
            // Enumeration is deferred, and each pass wraps the entries afresh, so two passes yield
            // different wrapper objects for the same nodes.
            foreach (DirectoryEntry e in entries)
                yield return new DirectoryEntryWrapper(e);
        }
    }
}
