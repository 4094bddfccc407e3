/*
 * Sealed, typed RetentionOptionRoleRelation collection; its internal constructor forwards the load
 * delegate's Invoke, parent object and initialized flag unchanged to the base class.
 */
namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Collection of RetentionOptionRoleRelation Vmo objects.
    /// </summary>
    public sealed class RetentionOptionRoleRelationCollection : VmoObjectGuidBasedCollection<RetentionOptionRoleRelation>
    {
        internal RetentionOptionRoleRelationCollection(LoadMethod loadMethod, VmoObject parent, bool isInitialized)
            : base(loadMethod.Invoke, parent, isInitialized)
        { }
    }
}
