using System;
using System.DirectoryServices;

namespace VideoOS.Server.Admin.Utilities
{
    /// <summary>
    /// Wraps the DirectoryEntry class from the System.DirectoryServices namespace
    /// </summary>
    public class DirectoryEntryWrapper : IDisposable
    {
        /// <summary>
        /// Only the constructors and Dispose can replace the wrapped entry.
        /// </summary>
        internal DirectoryEntry Entry { get; private set; }

        /// <summary>
        /// Creates a new wrapper for the specified DirectoryEntry
        /// </summary>
        public DirectoryEntryWrapper(DirectoryEntry entry)
        {

            this.Entry = entry;

        }

        /// <summary>
        /// Creates a new wrapper for an entry at the Specified path.
        /// </summary>
        /// <param name="path">Path to an AD Entry</param>
        public DirectoryEntryWrapper(string path)
        {
            Entry = new DirectoryEntry(path);
        }

        /// <summary>
        /// Gets the name of this entry.
        /// </summary>
        public virtual string Name { get { return Entry.Name; } }

        /// <summary>
        /// Finds the child entry with the specified name.
        /// </summary>
        public virtual DirectoryEntryWrapper Find(string name)
        {
            // Passes an empty schema class name instead of filtering by class.
            return new DirectoryEntryWrapper(Entry.Children.Find(name, ""));
        }

        public virtual void InvokeSet(string propertyName, params object[] args)
        {
            Entry.InvokeSet(propertyName, args);
        }

        public virtual void CommitChanges()
        {
            Entry.CommitChanges();
        }

        public virtual DirectoryEntriesWrapper Children
        {
            // Each read builds a new wrapper around the child collection.
            get { return new DirectoryEntriesWrapper(Entry.Children); }
        }

        public virtual PropertyCollection Properties
        {
            get
            {
                return Entry.Properties;
            }
        }

        public virtual string SchemaClassName
        {
            get {
                return Entry.SchemaClassName;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // This class declares no finalizer, so the suppression matters only for subclasses
            // that add one.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing && Entry != null)
                Entry.Dispose();
            // Entry is cleared even when disposing is false, so any later member call on this
            // wrapper fails on a null entry.
            Entry = null;
        }

        internal void Close()
        {
            Entry.Close();
        }

        public DirectoryEntryWrapper Parent
        {
            // Each read creates a new wrapper for the parent, and the caller owns it and should
            // dispose it.
            get { return new DirectoryEntryWrapper(Entry.Parent); }
        }   
        
        public string Path
        {
            get { return Entry.Path; }
        }

        internal void Invoke(string p1, bool p2)
        {
            // The bool overload forwards one argument to the same underlying
            // DirectoryEntry.Invoke.
            Entry.Invoke(p1, p2); 
        }

        internal void Invoke(string p1, object[] p2)
        {
            Entry.Invoke(p1, p2);
        }
    }
}
