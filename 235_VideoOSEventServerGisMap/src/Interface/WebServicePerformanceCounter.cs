/*
 * Abstract counter with increment, decrement and direct set operations, plus a paired
 * StartStopwatch and StopAndIncrement for timing. One shared implementation lives in Instance.
 */
namespace VideoOS.EventServer.GisMap.Interface
{
    public abstract class WebServicePerformanceCounter
    {
        private static WebServicePerformanceCounter _instance;

        public abstract void Increment();
        public abstract void IncrementBy(long value);
        public abstract void Decrement();
        public abstract void SetValue(long value);
        public abstract void StartStopwatch();
        public abstract void StopAndIncrement();

        public static WebServicePerformanceCounter Instance { get => _instance; protected set => _instance = value; }
    }
}
