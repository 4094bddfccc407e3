using System;
using System.Windows.Forms;
using Cursor = System.Windows.Forms.Cursor;

namespace VideoOS.Platform.UI
{
    /// <summary>
    /// Try/Finally wrapper for mouse cursor functionality.
    /// Implemented via IDisposable to take advantage of the using() construct
    ///
    /// EN: Usage: replace instances of
    /// <example>
    /// this.Cursor = Cursors.WaitCursor
    /// ... do stuff ...
    /// this.Cursor = Cursors.Default
    /// </example>
    /// 
    /// with
    /// <example>
    /// using(new WaitCursor()) 
    /// { 
    /// ... do stuff ... 
    /// } 
    /// </example>
    /// </summary>
    public class WaitCursor : IDisposable
    {
        /// <summary>
        /// Set once in the constructor and only read in Dispose.
        /// </summary>
        Cursor _oldCursor;

        /// <summary>
        /// Creates an instance with Cursors.WaitCursor.
        /// </summary>
        public WaitCursor() : this(Cursors.WaitCursor)
        {
        }

        /// <summary>
        /// Creates an instance with the given cursor.
        /// </summary>
        /// <param name="newCursor">Cursor to show before reverting to default.</param>
        public WaitCursor(Cursor newCursor)
        {
            // The previous cursor is captured before the change so that nested instances restore
            // each other in reverse order of creation; disposing out of order leaves a stale
            // cursor showing.
            _oldCursor = Cursor.Current;
            Cursor.Current = newCursor;
        }

        /// <summary>
        /// Performs cleanup and restore the cursor to default.
        /// </summary>
        public void Dispose()
        {
            // No finalizer exists, so this is the only path that restores the cursor.
            Dispose(true);
        }

        /// <summary>
        /// IDisposable-compatible cleanup. Reverts the cursor to (probably) Default.
        /// </summary>
        /// <param name="all">If true, disposes of all managed and unmanaged resources; if false frees unmanaged resources only. In this case, since we should not have any unmanaged resources, this parameter has no meaning.</param>
        protected virtual void Dispose(bool all)
        {
            // Restores whatever was current at construction, which is only the default pointer
            // when no other cursor was set; calling Dispose twice simply writes the same value
            // again.
            Cursor.Current = _oldCursor;
        }
    }

    /// <summary>
    ///  Try/Finally wrapper for mouse cursor functionality.
    ///  Implemented via IDisposable to take advantage of the using() construct
    /// 
    ///  EN: Usage: replace instances of
    ///  this.Cursor = Cursors.Wait
    ///  ... do stuff ...
    ///  this.Cursor = null
    ///  with
    ///  using(new WpfWaitCursor()) { ... do stuff ... } 
    /// 
    /// </summary>
    public class WpfWaitCursor : IDisposable
    {
        /// <summary>
        /// May hold null when no override was active at construction.
        /// </summary>
        System.Windows.Input.Cursor _oldCursor;

        /// <summary>
        /// Creates an instance with Cursors.Wait.
        /// </summary>
        public WpfWaitCursor() : this(System.Windows.Input.Cursors.Wait)
        {
        }

        /// <summary>
        /// Creates an instance with the given cursor.
        /// </summary>
        /// <param name="newCursor">Cursor to show before reverting to default.</param>
        public WpfWaitCursor(System.Windows.Input.Cursor newCursor)
        {
            // Saving the current override rather than assuming null lets instances nest: an inner
            // scope puts back the outer scope's cursor, not the normal pointer, as long as scopes
            // end in reverse order.
            _oldCursor = System.Windows.Input.Mouse.OverrideCursor;
            System.Windows.Input.Mouse.OverrideCursor = newCursor;
        }

        /// <summary>
        /// Performs cleanup and restore the cursor to default.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// IDisposable-compatible cleanup. Reverts the cursor to (probably) Default.
        /// </summary>
        /// <param name="all">If true, disposes of all managed and unmanaged resources; if false frees unmanaged resources only. In this case, since we should not have any unmanaged resources, this parameter has no meaning.</param>
        protected virtual void Dispose(bool all)
        {
            // A saved value of null clears the override, so each element's own Cursor property
            // applies again.
            System.Windows.Input.Mouse.OverrideCursor = _oldCursor;
        }
    }
}
