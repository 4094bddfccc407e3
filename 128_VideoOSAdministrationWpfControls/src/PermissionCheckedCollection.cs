/*
 * Guards enumeration of a management-client collection with HandledVmoAccess: if creating the
 * enumerator fails, the error is shown once, the collection is marked faulted and every later
 * enumeration yields nothing.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Administration.WpfControls.Permission;
using VideoOS.UI.Common.WPF;

namespace VideoOS.Administration.WpfControls
{
    public sealed class PermissionCheckedCollection<T1> : IEnumerable<T1>
    {
        private readonly IEnumerable<T1> _uncheckedCollection;

        private bool _faulted;

        public bool Faulted => _faulted;

        public PermissionCheckedCollection(IEnumerable<T1> uncheckedCollection)
        {
            _uncheckedCollection = uncheckedCollection;
            _faulted = false;
        }

        public IEnumerator<T1> GetEnumerator()
        {
            // The lock keeps two threads from both trying, and both showing an error, on the same
            // underlying collection.
            lock (_uncheckedCollection)
            {
                if (!_faulted)
                {
                    // Only the creation of the enumerator runs inside the handler; MoveNext calls
                    // made by the caller afterwards are not wrapped.
                    var result = HandledVmoAccess.Instance.VmoAccess(() => _uncheckedCollection.GetEnumerator());
                    if (result.Success)
                    {
                        return result.Result;
                    }
                    // Faulted never resets, so later calls skip the client entirely and raise no
                    // further dialogs.
                    _faulted = true;
                }
            }

            return Enumerable.Empty<T1>().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
