/*
 * Describes a folder resource whose named children can be added, removed, looked up by name or
 * listed by Types, plus an Index file.
 */
using System.Collections.Generic;

namespace VideoOS.Mobile.Http.FileSystem
{
    public interface IFolder : IResource
    {
        void AddItem(IResource item);
        void RemoveItem(IResource item);

        /// <summary>
        /// Retrieves a resource based on the name
        /// </summary>
        IResource this[string name]
        {
            get;
        }

        IEnumerable<IResource> Items { get; }

        IEnumerable<IResource> GetItems(Types types);

        IFile Index { get; }

    }
}
