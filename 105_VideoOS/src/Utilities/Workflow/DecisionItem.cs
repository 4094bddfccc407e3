using System;
using System.Collections.Generic;

namespace VideoOS.Utilities.Workflow
{
    /// <summary>
    /// One value that an update decision compares: the provider reads its newest value, and the comparer tells whether
    /// the newest value counts as the same as the one saved at the last update (by default, equality). A value that was
    /// never saved always counts as different.
    /// </summary>
    public class DecisionItem<T> : IDecisionItem
    {
        private readonly Func<T> _valueProvider;
        private readonly Func<T, T, bool> _isSame;
        private T _savedValue;
        private T _newValue;
        private bool _hasSavedValue;

        public DecisionItem(Func<T> valueProvider, Func<T, T, bool> isSame = null)
        {
            _valueProvider = valueProvider ?? throw new ArgumentNullException(nameof(valueProvider));
            _isSame = isSame ?? ((oldValue, newValue) => EqualityComparer<T>.Default.Equals(oldValue, newValue));
        }

        public void CalculateNewValue()
        {
            _newValue = _valueProvider();
        }

        public void SaveNewValue()
        {
            _savedValue = _newValue;
            _hasSavedValue = true;
        }

        public bool IsDifferent()
        {
            return !_hasSavedValue || !_isSame(_savedValue, _newValue);
        }

        public object GetNewestValue()
        {
            return _newValue;
        }
    }
}
