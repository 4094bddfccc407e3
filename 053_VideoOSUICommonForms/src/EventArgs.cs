using System;

namespace VideoOS.UI.Common.Forms
{
    /// <summary>
    /// Event args with a generic value for general purpose.
    /// </summary>
    /// <typeparam name="T">Type of value</typeparam>
    public class EventArgs<T> : EventArgs
    {
        /// <summary>
        /// Set once in the constructor and read-only afterwards.
        /// </summary>
        private T _value;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="EventArgs&lt;T&gt;"/> class.
        /// </summary>
        /// <param name="value"></param>
        public EventArgs(T value)
        {
            _value = value;
        }
        
        /// <summary>
        /// Gets the value of the event.
        /// </summary>
        public T Value
        {
            get { return _value; }
        }
    }
}
