// Stand-in for WPF's PresentationCore, which Mono lacks: the command manager that the admin
// client's delegate commands (128) join so that a command's state change reaches its buttons. Here
// a request to query the commands again is passed at once to those that listen.
namespace System.Windows.Input
{
    /// <summary>
    /// Tells commands' listeners to ask the commands again whether they can execute.
    /// </summary>
    public static class CommandManager
    {
        public static event EventHandler RequerySuggested;

        public static void InvalidateRequerySuggested()
        {
            RequerySuggested?.Invoke(null, EventArgs.Empty);
        }
    }
}
