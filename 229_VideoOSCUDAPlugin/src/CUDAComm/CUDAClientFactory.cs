/*
 * Builds a production client: each call creates one logger shared by all collaborators and a fresh
 * HttpCommunication, which the client later disposes.
 */
namespace VideoOS.CUDAPlugin.CUDAComm
{
    public class CUDAClientFactory : ICUDAClientFactory
    {
        public ICUDAClient GetCUDAClient()
        {
            var logger = new Logger();
            var errorHandler = new HTTPErrorHandler(logger);
            var environmentProvider = new EnvironmentProvider(logger);
            var builder = new NotificationBuilder(environmentProvider, logger);
            var httpClient = new HttpCommunication();
            return new CUDAClient(httpClient, builder, errorHandler, environmentProvider, logger);
        }
    }
}
