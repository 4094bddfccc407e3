/*
 * Runs an action and logs any exception's message as an error instead of letting it propagate; the
 * generic overload wraps the call and its argument in a closure.
 */
using System;
using VideoOS.Mobile.Portable.Log;

namespace VideoOS.Mobile.Portable.Utilities
{
    public static class ExceptionHelper
    {
        public static void CallCatched(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(LogContent.Error, "ExceptionHelper.CallCatched()", ex.Message);
            }
        }

        public static void CallCatched<T>(Action<T> action, T param)
        {
            CallCatched(() => { action(param); });
        }
    }
}
