using Newtonsoft.Json;
namespace VideoOS.Common.Integration.WebApi
{
    /// <summary>
    /// Web Api server status class.
    /// </summary>
    public class WebApiStatus
    {

        /// <summary>
        /// Web Api server is stopping.
        /// </summary>
        public bool IsWebApiStopping
        {
            // A plain mutable flag with no synchronization; readers on other threads may see
            // updates late.
            get;
            set;
        }
    }
}
