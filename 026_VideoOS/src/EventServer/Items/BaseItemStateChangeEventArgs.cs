using System;

namespace VideoOS.EventServer.Items
{
    /// <summary>
    /// Event arguments holding state change event information
    /// </summary>
    public class BaseItemStateChangeEventArgs : EventArgs
    {
        private string _state;
        private bool? _before;
        private bool? _after;

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseItemStateChangeEventArgs"/> class.
        /// </summary>
        /// <param name="state">The state being changed.</param>
        /// <param name="before">The previous value (or null if undefined).</param>
        /// <param name="after">The new value (or null if undefined).</param>
        public BaseItemStateChangeEventArgs(string state, bool? before, bool? after)
        {
            // State has a private setter, so it is fixed at construction. Before and After stay
            // settable.
            State = state;
            // A null here means the previous value was not defined, not that it was false.
            Before = before;
            After = after;
        }

        /// <summary>
        /// Gets the state changed.
        /// </summary>
        /// <value>
        /// The state.
        /// </value>
        public string State
        {
            get => _state;
            private set => _state = value;
        }

        /// <summary>
        /// Gets or sets the the previous value of the value.
        /// </summary>
        /// <value>
        /// The value before the change or null if undefined.
        /// </value>
        public bool? Before
        {
            // The property can be changed after construction, so any handler that receives the
            // same args instance sees changes made by an earlier handler.
            get => _before;
            set => _before = value;
        }

        /// <summary>
        /// Gets or sets the new value.
        /// </summary>
        /// <value>
        /// The value after the change or null if undefined.
        /// </value>
        public bool? After
        {
            get => _after;
            set => _after = value;
        }
    }
}
