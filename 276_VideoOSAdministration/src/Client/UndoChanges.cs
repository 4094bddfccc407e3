/*
 * Declares the handler signature for events carrying UndoChangesEventArgs.
 */
namespace VideoOS.Administration.Client
{
    public delegate void UndoChangesEventHandler(object sender, UndoChangesEventArgs e);
}
