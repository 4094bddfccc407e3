/*
 * Runs a callback only on the first failure of a run; later failures stay silent until OnSuccess
 * clears the flag.
 */
using System;

namespace VideoOS.Central.Util
{
    public class FirstFailDetector
    {
        private bool _failed;

        public void OnSuccess()
        {
            _failed = false;
        }

        public void OnFail(Action onFirstFail)
        {
            if (!_failed)
            {
                onFirstFail();
            }
            _failed = true;
        }
    }
}
