/*
 * Tracks the lifetime state of an ILifetimeControl host. CanGoto encodes the allowed moves:
 * Constructed is never a target, Initialized follows Constructed or Closed, Closed follows
 * Initialized, and Disposed follows Initialized or Closed. Goto applies a move without consulting
 * CanGoto and reports whether the state actually changed.
 */
namespace VideoOS.RemoteClient.Application.Controllers
{
    using System;
    using System.Diagnostics;
    using VideoOS.UI.Common.WPF.Annotations;

    /// <summary>
    /// Shows the current state in the debugger view.
    /// </summary>
    [DebuggerDisplay("{LifetimeState}")]
    public class LifetimeStateHelper
    {
        public LifetimeState LifetimeState { get; private set; }
        private readonly ILifetimeControl _host;

        public LifetimeStateHelper([NotNull]ILifetimeControl host)
        {
            _host = host;
        }

        /// <summary>
        /// Returns false and does nothing when the target equals the current state; undefined enum
        /// values throw.
        /// </summary>
        public bool Goto(LifetimeState state)
        {
            if (state == LifetimeState)
            {
                return false;
            }

            switch (state)
            {
                case LifetimeState.Constructed: 
                    LifetimeState = LifetimeState.Constructed;
                    break;
                case LifetimeState.Initialized:
                    LifetimeState = LifetimeState.Initialized;
                    break;
                case LifetimeState.Closed:
                    LifetimeState = LifetimeState.Closed;
                    break;
                case LifetimeState.Disposed:
                    // Disposing straight from Initialized first calls the host's Close, so the
                    // host is closed before the state becomes Disposed.
                    if (LifetimeState == LifetimeState.Initialized)
                    {
                        _host.Close();
                    }
                    LifetimeState = LifetimeState.Disposed;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("state", state, "Unexpected value.");
            }
            return true;
        }

        public bool CanGoto(LifetimeState state)
        {
            switch (state)
            {
                case LifetimeState.Constructed: 
                    // Constructed is never reported as reachable, even from itself.
                    return false;
                case LifetimeState.Initialized:
                    return LifetimeState == LifetimeState.Constructed || LifetimeState == LifetimeState.Closed;
                case LifetimeState.Closed:
                    return LifetimeState == LifetimeState.Initialized;
                case LifetimeState.Disposed:
                    return LifetimeState == LifetimeState.Initialized || LifetimeState == LifetimeState.Closed;
                default:
                    throw new ArgumentOutOfRangeException("state", state, "Unexpected value.");
            }
        }
    }
}
