// ReSharper disable once CheckNamespace
namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Collection of DRARIVEL Objects
    /// </summary>
    public class DRARIVELObjectCollection : VmoObjectGuidBasedCollection<DRARIVELObject>
    {
        /// <summary>
        /// The parameter is named loadViews, but it loads DRARIVELObject items; a null loader throws
        /// here.
        /// </summary>
        internal DRARIVELObjectCollection(VmoCollection<DRARIVELObject>.LoadMethod loadViews, VmoObject parent,
            bool isInitialized)
            : base(loadViews.Invoke, parent, isInitialized)
        {
        }
    }
}
