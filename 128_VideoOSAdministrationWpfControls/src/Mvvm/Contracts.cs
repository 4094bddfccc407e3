using System;
using System.Collections;

namespace VideoOS.Administration.WpfControls.Mvvm;

/// <summary>
/// Connects a multi-select view to a model whose selected objects may differ from the items in the
/// list.
/// </summary>
public interface IMultipleSelectionHandler
{
    /// <summary>
    /// Internal use only.
    /// </summary>
    object SyncRoot { get; }

    /// <summary>
    /// Internal use only.
    /// </summary>
    object Tag { get; set; }

    /// <summary>
    /// Sometimes the selected or newly selected items don't really exist in the collection items, so this function will search them and return the appropriate collection.
    /// Equality is checked using the == operator.
    /// </summary>
    /// <param name="newSelection"></param>
    /// <returns></returns>
    bool UpdateSelection(IList newSelection);

    /// <summary>
    /// The currently selected items.
    /// </summary>
    IEnumerable SelectedItems { get; }

    /// <summary>
    /// Raised after the selection changes so listeners can read SelectedItems again.
    /// </summary>
    event EventHandler SelectionChanged;
}

/// <summary>
/// Hides how keyboard focus is set so the call can be replaced in tests; the result tells whether
/// focus moved.
/// </summary>
internal interface IFocusHelper
{
    bool SetFocus(System.Windows.IInputElement inputElement);
}

/// <summary>
/// Lets a window ask its model whether closing is allowed and whether to ask the user first.
/// </summary>
public interface IWindowCloseHandler
{
    /// <summary>
    /// Use this to share an external variable used in change determinations
    /// so that the framework can ask the model for a decision.
    /// </summary>
    object Tag { get; set; }

    /// <summary>
    /// Computes a <see cref="Nullable{T}"/> after checking the state of the
    /// changes. If the result returned is <c>False</c> (i.e. the output of
    /// <see cref="Nullable{T}.GetValueOrDefault()"/> returns <c>False</c>) then
    /// <see cref="ConfirmClose"/> and <see cref="CloseRequested"/> will never be
    /// fired. A return value of <c>True</c> disables the framework check, and only
    /// <see cref="Nullable{T}"/> values of <c>Null</c> (i.e. that
    /// <see cref="Nullable{T}.HasValue"/> returns <c>false</c> should rely on this
    /// function to determine whether or not to close. Essentially <c>False</c> means
    /// no check is required, <c>True</c> means check before close, and <c>Null</c> means
    /// never close (because we can't figure out what changes were made).
    /// </summary>
    /// <returns>
    /// We don't have enough information to determine if there was a change = null
    /// There were changes, and we should ask the user if they want to persist = true
    /// There were no changes, and no need to check the user about the changes = false
    /// </returns>
    bool? ComputeDialogResult();

    /// <summary>
    /// Asks the model if we can close, using the Tag variable
    /// </summary>
    bool ConfirmClose(IntPtr windowHandle);

    /// <summary>
    /// Notification that the model wants to close, and is no longer interested
    /// in changes.
    /// </summary>
    event EventHandler CloseRequested;
}
