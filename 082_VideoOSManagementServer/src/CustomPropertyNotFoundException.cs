namespace VideoOS.Management.Server
{
    /// <summary>
    /// Exception that is thrown when an object has no custom property of the given name. The VMO clients
    /// map it by its type name to their own CustomPropertyNotFoundException.
    /// </summary>
    [System.Serializable]
    public class CustomPropertyNotFoundException : AdministrationSubsystemException
    {
        protected override int ErrorCodeDefault
        {
            get { return (int)SystemErrorCode.CustomPropertyNotFound; }
        }

        public CustomPropertyNotFoundException()
            : base("The custom property does not exist.")
        {
        }
    }
}
