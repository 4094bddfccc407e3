/*
 * Typed collection of user defined events, filled by the loader delegate its internal constructor
 * receives and passes to the base.
 */
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    public class UserDefinedEventCollection : VmoObjectGuidBasedCollection<UserDefinedEvent>
    {
        internal UserDefinedEventCollection(LoadMethod loadMethod, VmoObject parent, bool isInitialized) :
            base(loadMethod.Invoke, parent, isInitialized)
        {
        }
    }
}
