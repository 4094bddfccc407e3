using System.ServiceProcess;
using VideoOS.Mobile.Portable.Interfaces;

namespace VideoOS.Mobile.Server.Utilities
{
    /// <summary>
    /// The shared service base: runs one main thread of type T between the service's start and stop.
    /// </summary>
    public class MainService<T> : ServiceBase, IControl where T : IControl, new()
    {
        private T _mainThread;

        public string MainServiceName
        {
            get { return ServiceName; }
            set { ServiceName = value; }
        }

        protected override void OnStart(string[] args)
        {
            Start();
        }

        protected override void OnStop()
        {
            Stop();
        }

        public void Start()
        {
            _mainThread = new T();
            _mainThread.Start();
        }

        public void Stop()
        {
            _mainThread?.Stop();
            _mainThread = default(T);
        }
    }
}
