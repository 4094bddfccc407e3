/*
 * Holds a question for a tab and exposes its answer as a task that completes once, when the OK or
 * Cancel command runs. IsOpen is derived from that task, and the only change notification is for
 * IsOpen.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace VideoOS.ServerConfigurator.CertificateConfigurator.UI
{
    /// <summary>
    /// A question shown on a tab; Response completes with the button the administrator chose.
    /// </summary>
    public class MessageBoxViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Completes at most once; its state is the only thing in the object that changes after
        /// construction.
        /// </summary>
        private readonly TaskCompletionSource<MessageBoxResult> _response = new TaskCompletionSource<MessageBoxResult>();

        /// <summary>
        /// No question: it is not shown and its response is None.
        /// </summary>
        public static MessageBoxViewModel None { get; } = new MessageBoxViewModel(null, null, null, null);

        /// <summary>
        /// Static field initializers run before this body, so None already exists here; it starts
        /// answered and never shows as open.
        /// </summary>
        static MessageBoxViewModel()
        {
            None._response.SetResult(MessageBoxResult.None);
        }

        public MessageBoxViewModel(string title, string content, string okText, string cancelText, bool isWarning = false)
        {
            Title = title;
            Content = content;
            OkText = okText;
            CancelText = cancelText;
            IsWarning = isWarning;
            OkCommand = new CommandHandler(() => Close(MessageBoxResult.OK));
            CancelCommand = new CommandHandler(() => Close(MessageBoxResult.Cancel));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Title { get; }
        public string Content { get; }
        public string OkText { get; }
        public string CancelText { get; }
        public bool IsWarning { get; }
        public ICommand OkCommand { get; }
        public ICommand CancelCommand { get; }

        /// <summary>
        /// True until a button is chosen.
        /// </summary>
        public bool IsOpen => !_response.Task.IsCompleted;

        public Task<MessageBoxResult> Response => _response.Task;

        private void Close(MessageBoxResult result)
        {
            // TrySetResult returns false after the first answer, so a later click changes nothing
            // and raises no event; code awaiting Response sees only the first button.
            if (_response.TrySetResult(result))
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsOpen)));
            }
        }
    }
}
