// ReSharper disable once CheckNamespace
namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Collection of DRARIVELAction items
    /// </summary>
    public class DRARIVELActionCollection : VmoObjectGuidBasedCollection<DRARIVELAction>
    {
        /// <summary>
        /// The parameter is named loadViews, but it loads DRARIVELAction items; a null loader throws
        /// here.
        /// </summary>
        internal DRARIVELActionCollection(VmoCollection<DRARIVELAction>.LoadMethod loadViews, VmoObject parent,
            bool isInitialized)
            : base(loadViews.Invoke, parent, isInitialized)
        {
        }
    }
}
