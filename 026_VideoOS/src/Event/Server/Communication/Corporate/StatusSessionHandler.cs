/*
 * Holds one static flag for services retrieval, read and written by any code in the assembly
 * without locking.
 */
namespace VideoOS.Event.Server.Communication.Corporate
{
    internal static class StatusSessionHandler
    {
        private static bool _servicesRetrieval;

        public static bool ServicesRetrieval
        {
            get { return _servicesRetrieval; }
            set { _servicesRetrieval = value; }
        }
    }
}
