/*
 * Typed collection of view items whose contents come from the loader delegate handed to its
 * internal constructor.
 */
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    public class ViewItemCollection : VmoObjectGuidBasedCollection<ViewItem>
    {
        internal ViewItemCollection(LoadMethod loadViews,
            VmoObject parent, bool isInitialized) :
            base(loadViews.Invoke, parent, isInitialized)
        {
        }
    }
}
