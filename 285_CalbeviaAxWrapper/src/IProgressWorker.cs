using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
namespace Calbevia.AxWrapper {
    /// <summary>
    /// Runs a progress dialog while a thread action is running
    /// </summary>
    [ComVisible(false)]
    internal interface IProgressWorker {

        /// <summary>
        /// Gets a value indicating whether or not the thread action is running
        /// </summary>
        bool IsBusy { get; }

        /// <summary>
        /// Gets or sets the window title for the progress dialog
        /// </summary>
        string Title { get; set; }

        /// <summary>
        /// Gets or sets the status text for the progress dialog
        /// </summary>
        string StatusText { get; set; }

        /// <summary>
        /// Event is fired inside of <see cref="RunActionAndWait"/> just prior to running the action thread
        /// </summary>
        event EventHandler<ProgressActionArgs> ActionStarting;
        /// <summary>
        /// Event is fired while the action thread is running
        /// </summary>
        event EventHandler<ProgressActionArgs> ActionRunning;
        /// <summary>
        /// Event is fired inside of <see cref="RunActionAndWait"/> just after the action thread has completed, but before the progress dialog closes
        /// </summary>
        event EventHandler<ProgressActionArgs> ActionFinished;

        /// <summary>
        /// Fires when <see cref="StatusText"/> has been changed
        /// </summary>
        event EventHandler StatusTextChanged;
        /// <summary>
        /// Fires when <see cref="Title"/> has been changed
        /// </summary>
        event EventHandler TitleChanged;

        /// <summary>
        /// Performs an action on a separate thread while showing a modal prgress dialog box
        /// </summary>
        /// <returns>Progress action arguments</returns>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="InvalidOperationException"/>
        ProgressActionArgs RunActionAsync(IWin32Window owner, Action<ProgressActionArgs> action);

        /// <summary>
        /// Performs an action on a separate thread while showing a modal prgress dialog box
        /// </summary>
        /// <returns>Progress action arguments</returns>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="InvalidOperationException"/>
        ProgressActionArgs RunActionAsync(IWin32Window owner, Action<ProgressActionArgs> action, object userState);

        /// <summary>
        /// Performs an action on a separate thread while showing a modal prgress dialog box
        /// </summary>
        /// <returns>Progress action arguments</returns>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="InvalidOperationException"/>
        ProgressActionArgs RunActionAndWait(IWin32Window owner, Action<ProgressActionArgs> action, object userState, int millisecondsTimeout);
    }
}
