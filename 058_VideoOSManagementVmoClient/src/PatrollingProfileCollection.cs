/*
 * Profile collection that hands the load delegate's Invoke, the parent object and the
 * initialization flag to its base.
 */
namespace VideoOS.Management.VmoClient
{
    public class PatrollingProfileCollection : VmoObjectGuidBasedCollection<PatrollingProfile>
    {
        internal PatrollingProfileCollection(LoadMethod loadPatrollingProfiles, VmoObject parent, bool isInitialized)
            : base(loadPatrollingProfiles.Invoke, parent, isInitialized) { }
    }
}
