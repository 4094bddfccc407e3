using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Exception that is thrown when a view or view item does not exist (or may not be read). The VMO client
    /// maps it by its type name to its own ViewNotFoundException.
    /// </summary>
    [System.Serializable]
    public class ViewNotFoundException : AdministrationSubsystemException
    {
        protected override int ErrorCodeDefault
        {
            get { return (int)SystemErrorCode.ViewNotFound; }
        }

        public ViewNotFoundException()
            : base("The view does not exist.")
        {
        }

        [SqlError((int)SystemErrorCode.ViewNotFound)]
        public ViewNotFoundException(DatabaseException ex, DatabaseError databaseError)
            : this()
        {
        }
    }
}

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Exception that is thrown when failing to remove a view as the view does no longer exist. The VMO client
    /// maps it by its type name to its own RemoveNonExistingViewException.
    /// </summary>
    [System.Serializable]
    public class RemoveNonExistingViewException : AdministrationSubsystemException
    {
        protected override int ErrorCodeDefault
        {
            get { return (int)SystemErrorCode.RemoveNonExistingView; }
        }

        public RemoveNonExistingViewException()
            : base("The view does not exist.")
        {
        }

        [SqlError((int)SystemErrorCode.RemoveNonExistingView)]
        public RemoveNonExistingViewException(DatabaseException ex, DatabaseError databaseError)
            : this()
        {
        }
    }
}
