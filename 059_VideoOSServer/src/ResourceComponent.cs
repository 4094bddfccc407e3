namespace VideoOS.Server
{
    /// <summary>
    /// Base class for all resource components
    /// </summary>
    internal class ResourceComponent
    {
        protected string _connectionString;

        internal ResourceComponent(string connectionString)
        {
            _connectionString = connectionString;
        }
    }
}
