using System;
using System.Globalization;

namespace VideoOS.Utilities.Workflow
{
    /// <summary>
    /// Guards the start and stop of an object: Init runs its action only while the object is not
    /// started, Close only while it is, and each refusal goes to the refuse action with the reason.
    /// </summary>
    public class InitControl : IInitControl
    {
        private readonly object _owner;
        private readonly object _lock = new object();
        private bool _initialized;

        public InitControl(object owner)
        {
            _owner = owner;
        }

        public void Init(Action continueAction)
        {
            Init(continueAction, null);
        }

        public void Init(Action continueAction, Action<string> refuseAction)
        {
            lock (_lock)
            {
                if (_initialized)
                {
                    refuseAction?.Invoke(string.Format(CultureInfo.InvariantCulture, "{0} is already initialized", _owner?.GetType().Name));
                    return;
                }
                continueAction();
                _initialized = true;
            }
        }

        public void Close(Action continueAction)
        {
            Close(continueAction, null);
        }

        public void Close(Action continueAction, Action<string> refuseAction)
        {
            lock (_lock)
            {
                if (!_initialized)
                {
                    refuseAction?.Invoke(string.Format(CultureInfo.InvariantCulture, "{0} is not initialized", _owner?.GetType().Name));
                    return;
                }
                continueAction();
                _initialized = false;
            }
        }
    }
}
