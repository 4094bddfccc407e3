/*
 * Declares one wait operation that takes a finish condition, an interval, a timeout and the
 * message to use on timeout.
 */
using System;

namespace VideoOS.Platform.Util
{
    internal interface IWaitUtil
    {
        void Wait(Func<bool> finishCondition, TimeSpan interval, TimeSpan timeout, string timeoutMessage);
    }
}
