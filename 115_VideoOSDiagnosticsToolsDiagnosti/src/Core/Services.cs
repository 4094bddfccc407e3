// VideoOS.Diagnostics.Tools.Core stands in no part of the tree: what the diagnostics tool calls of
// it is written here, in its namespaces, from the tool's callers.
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using MahApps.Metro.Controls.Dialogs;
using VideoOS.Diagnostics.Tools.Core.Enumerations;

namespace VideoOS.Diagnostics.Tools.Core.Enumerations
{
    public enum MessageType
    {
        NoSitesSelected,
        ErrorMessage,
        ErrorProcessingSites,
        ErrorCreatingSiteTree,
        InvalidDataSelected,
        InformationMessage,
        CompressionStarted,
        CompressionFailed,
        CompretionSucceeded,
        SaveSucceeded,
        WindowTitleChanged,
        CheckIfDirty,
        CloseApplication,
        UploadStarted,
        UploadSucceeded,
        UploadFailed,
        UploadFailedWrongCredentials,
        // The result page reports a save as SaveCompleted; the main window shows SaveSucceeded.
        SaveCompleted = SaveSucceeded
    }

    public enum MessageResponce
    {
        Ignorable,
        Affirmative,
        Confirmation,
        Denail
    }
}

namespace VideoOS.Diagnostics.Tools.Core.Services
{
    public class MessageArgs : EventArgs
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public MessageType Type { get; set; }
        public CancelEventArgs CancelArgs { get; set; }
    }

    public delegate Task<MessageResponce> NewMessageHandler(object sender, MessageArgs e);

    /// <summary>
    /// Hands the tool's messages to whoever shows them (the main window) and answers what it chose;
    /// with no listener, a message is ignorable.
    /// </summary>
    public class NotificationService
    {
        public static NotificationService Instance { get; } = new NotificationService();

        public event NewMessageHandler OnNewMessage;

        public async Task<MessageResponce> NewMessage(string title, string message, MessageType type, CancelEventArgs cancelArgs = null)
        {
            var handler = OnNewMessage;
            if (handler == null)
                return MessageResponce.Ignorable;
            var args = new MessageArgs { Title = title, Message = message, Type = type, CancelArgs = cancelArgs };
            var response = MessageResponce.Ignorable;
            foreach (NewMessageHandler listener in handler.GetInvocationList().Cast<NewMessageHandler>())
                response = await listener(this, args);
            return response;
        }
    }

    /// <summary>The page the main window's frame shows (bound to Page).</summary>
    public class NavigationService : INotifyPropertyChanged
    {
        Page _page;

        public static NavigationService Instance { get; } = new NavigationService();

        public event PropertyChangedEventHandler PropertyChanged;

        public Button BackToMainPage { get; set; }

        public Page Page
        {
            get { return _page; }
            private set
            {
                _page = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Page)));
            }
        }

        public void NavigateTo(Page page)
        {
            Page = page;
        }
    }

    /// <summary>Whether the tool runs from the command line, and the progress dialog of a collection.</summary>
    public class UIConsoleManagerService
    {
        ProgressDialogController _progressController;

        public static UIConsoleManagerService Instance { get; } = new UIConsoleManagerService();

        public bool IsCommandLine { get; set; }

        public void SetProgressController(ProgressDialogController controller) { _progressController = controller; }

        public ProgressDialogController GetProgressController() { return _progressController; }

        /// <summary>Whether the progress dialog was cancelled; none when there is no dialog (command line).</summary>
        public bool? GetIsCancelled()
        {
            return _progressController?.IsCanceled;
        }
    }
}
