using System;
using System.Windows.Media.Animation;

namespace VideoOS.UI.Common.WPF.VideoPlayer.Control.UI.DigitalZoom
{
    /// <summary>
    /// Event helper for Animation timer events
    /// </summary>
    internal class AnimationCompletedEventHelper
    {
        /// <summary>
        /// Default event handler for the timer events
        /// </summary>
        private EventHandler _defaultEvent = delegate (object sender, EventArgs e) { return; };

        /// <summary>
        /// Initializes a new instance of the <see cref="AnimationCompletedEventHelper" /> class.
        /// </summary>
        /// <param name="animation">The animation.</param>
        public AnimationCompletedEventHelper(AnimationTimeline animation)
        {
            // The animation holds a reference to this helper until the handler is removed, which
            // it never is here.
            animation.Completed += new EventHandler(animation_Completed);
        }

        /// <summary>
        /// <para>Occus when the animation settles</para>
        /// </summary>
        public event EventHandler Completed
        {
            add
            {
                // The field starts as an empty delegate rather than null, so Combine always has a
                // base and invocation needs no null check.
                EventHandler handler = _defaultEvent;
                EventHandler handlerThatWasStored;

                do
                {
                    handlerThatWasStored = handler;
                    EventHandler combinedHandler = (EventHandler)Delegate.Combine(handlerThatWasStored, value);
                    // CompareExchange stores the combined delegate only if the field still holds
                    // the snapshot; if another thread changed it meanwhile, the loop retries with
                    // the newer value so no subscription is lost.
                    handler = System.Threading.Interlocked.CompareExchange(ref _defaultEvent, combinedHandler, handlerThatWasStored);
                }
                while (handler != handlerThatWasStored);
            }
            remove
            {
                EventHandler handler = _defaultEvent;
                EventHandler handlerThatWasStored;

                do
                {
                    handlerThatWasStored = handler;
                    // Removing a handler that was never added leaves the delegate unchanged, and
                    // the exchange still succeeds.
                    EventHandler removeHandler = (EventHandler)Delegate.Remove(handlerThatWasStored, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref _defaultEvent, removeHandler, handlerThatWasStored);
                }
                while (handler != handlerThatWasStored);
            }
        }

        /// <summary>
        /// <para>Helps communicating animation finished events</para>
        /// </summary>
        /// <param name="sender">The <see cref="System.Object" /> instance, where the event is firing from.</param>
        /// <param name="e">Not used.</param>
        private void animation_Completed(object sender, EventArgs e)
        {
            // Raised with this helper as sender, not the animation, so handlers can read Tag to
            // tell which zoom finished.
            _defaultEvent.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Gets or sets the tag.
        /// </summary>
        /// <value>The tag.</value>
        public object Tag { get; set; }
    }
}
