using System;

namespace VideoOS.EventServer.Alarms.RestApi.Helpers
{
    /// <summary>
    /// Runs an action on an object inside an expression and hands the same object on, so a
    /// response can be finished after it is built (the alarm controller sets the local id so).
    /// </summary>
    public static class ObjectExtensions
    {
        public static T Tap<T>(this T value, Action<T> action)
        {
            action(value);
            return value;
        }
    }
}
