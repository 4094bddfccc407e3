namespace VideoOS.Failover.WebApi
{
    /// <summary>
    /// Communication with external clients using RestApi
    /// </summary>
    internal interface IRestApiServer
    {
        /// <summary>
        /// Starts the RestApi
        /// </summary>
        void Start();

        /// <summary>
        /// Stop the RestApi
        /// </summary>
        void Stop();
    }
}
