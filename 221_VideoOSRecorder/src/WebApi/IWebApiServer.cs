/*
 * Web API server bound to a port, started and stopped explicitly.
 */
namespace VideoOS.Recorder.WebApi
{
    internal interface IWebApiServer
    {
        int Port { get; }

        void Start();

        void Stop();
    }
}
