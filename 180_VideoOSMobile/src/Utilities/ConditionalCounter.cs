/*
 * Counts Increment calls and, once the reset predicate accepts an item, passes the count including
 * that item to the callback and restarts at zero; both delegates must be set first.
 */
using System;

namespace VideoOS.Mobile.Utilities
{
    public class ConditionalCounter<T>
    {
        private int _currentCount;

        public Action<int> CountOnCondition;
        public Func<T, bool> CounterResetCondition;

        public void Increment(T t)
        {
            _currentCount++;

            if (CounterResetCondition.Invoke(t))
            {
                CountOnCondition.Invoke(_currentCount);
                _currentCount = 0;
            }
        }

        public void Reset()
        {
            _currentCount = 0;
        }
    }
}
