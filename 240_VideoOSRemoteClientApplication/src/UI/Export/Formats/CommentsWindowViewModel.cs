using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.UI.Export.Formats.resources;
using VideoOS.UI.Common.Controllers;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Application.UI.Export.Formats
{
    /// <summary>
    /// A view model for the comments window.
    /// </summary>
    public class CommentsWindowViewModel : ViewModelBase, IDialogViewModel
    {
        private readonly ObservableCollection<CommentViewModel> _comments;
        private readonly DelegateCommand _okCommand;
        private readonly DelegateCommand _cancelCommand;
        private readonly DelegateCommand _closeCommand;
        private CommentViewModel _selectedComment;
        private bool _isReadOnly;
        private bool _textFieldIsReadOnly;
        private string _windowTitle;
        private string _windowDescription;
        private System.Windows.Visibility _checkBoxVisibility;
        private System.Windows.Visibility _closeButtonVisibility;
        private System.Windows.Visibility _okAndCancelButtonVisibility;
        private bool _alwaysIncludeThisProjectComment;

        /// <summary>
        /// Initializes a new instance of the <see cref="CommentsWindowViewModel"/> class.
        /// </summary>
        /// <param name="inputComments"></param>
        /// <param name="alwaysIncludeProjectComment"></param>
        internal CommentsWindowViewModel(ICollection<CommentViewModel> inputComments, bool alwaysIncludeProjectComment)
        {
            _okCommand = new DelegateCommand(_=>OnOk());
            _cancelCommand = new DelegateCommand(_=>OnCancel());
            _closeCommand = new DelegateCommand(_ => OnClose());
            // This is set before the comments are loaded, so nothing that depends on the selection
            // is affected by it.
            AlwaysIncludeThisProjectComment = alwaysIncludeProjectComment;
            _comments = new ObservableCollection<CommentViewModel>(inputComments);
            if (Comments.Count > 0)
            {
                // The first comment is selected so the edit state has a target; with no comments
                // SelectedComment stays null, which hides the checkbox and makes the text field
                // read-only.
                SelectedComment = Comments[0];
            }
            // _isReadOnly already defaults to false, so this raises no change; the explicit
            // UpdateWindowState call below is what sets up the initial state.
            IsReadOnly = false;
            // All the visibility and title properties are left at their defaults until this first
            // update runs.
            UpdateWindowState();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommentsWindowViewModel"/> class.
        /// </summary>
        /// <param name="inputComments"></param>
        internal CommentsWindowViewModel(ICollection<CommentViewModel> inputComments) : this(inputComments, false)
        {
        }

        /// <summary>
        /// An event for indicating a closing request.
        /// </summary>
        public event ClosingDialogEventHandler ClosingRequested = (a,b) => {};

        /// <summary>
        /// Gets the OK command.
        /// </summary>
        public DelegateCommand OkCommand => _okCommand;

        /// <summary>
        /// Gets the cancel command.
        /// </summary>
        public DelegateCommand CancelCommand => _cancelCommand;

        /// <summary>
        /// Gets the close command.
        /// </summary>
        public DelegateCommand CloseCommand => _closeCommand;

        /// <summary>
        /// Gets a collection with comments the comments.
        /// </summary>
        public ObservableCollection<CommentViewModel> Comments => _comments;
        
        /// <summary>
        /// Gets or sets the selected comment.
        /// </summary>
        public CommentViewModel SelectedComment
        {
            get => _selectedComment;
            set
            {
                if (SetProperty(ref _selectedComment, value))
                {
                    UpdateWindowState();
                }
            }
        }

        /// <summary>
        /// Gets or sets a flag indicating that the comments view is readonly.
        /// </summary>
        public bool IsReadOnly
        {
            get => _isReadOnly;
            set
            {
                if (SetProperty(ref _isReadOnly, value))
                {
                    UpdateWindowState();
                }
            }
        }

        /// <summary>
        /// Gets or sets a flag indicating if the text fields is readonly.
        /// </summary>
        public bool TextFieldIsReadOnly
        {
            get => _textFieldIsReadOnly;
            set => SetProperty(ref _textFieldIsReadOnly, value);
        }

        public string WindowTitle
        {
            get => _windowTitle;
            set => SetProperty(ref _windowTitle, value);
        }

        public string WindowDescription
        {
            get => _windowDescription;
            set => SetProperty(ref _windowDescription, value);
        }

        public System.Windows.Visibility CheckBoxVisibility
        {
            get => _checkBoxVisibility;
            set =>  SetProperty(ref _checkBoxVisibility, value);
        }

        public System.Windows.Visibility CloseButtonVisibility
        {
            get => _closeButtonVisibility;
            set => SetProperty(ref _closeButtonVisibility, value);
        }

        public System.Windows.Visibility OkAndCancelButtonVisibility
        {
            get => _okAndCancelButtonVisibility;
            set => SetProperty(ref _okAndCancelButtonVisibility, value);
        }

        public bool AlwaysIncludeThisProjectComment
        {
            get => _alwaysIncludeThisProjectComment;
            set => SetProperty(ref _alwaysIncludeThisProjectComment, value);
        }

        /// <summary>
        /// This sets every derived window property from IsReadOnly and the selected comment, and
        /// must run again whenever either of them changes.
        /// </summary>
        private void UpdateWindowState()
        {
            if (_isReadOnly)
            {
                WindowTitle = Strings.CommentsWindow_DialogTitle_ReadOnlyMode;
                WindowDescription = "";
                OkAndCancelButtonVisibility = System.Windows.Visibility.Collapsed;
                CloseButtonVisibility = System.Windows.Visibility.Visible;
            }
            else
            {
                WindowTitle = Strings.CommentsWindow_DialogTitle_EditMode;
                WindowDescription = Strings.CommentsWindow_Description_EditMode;
                OkAndCancelButtonVisibility = System.Windows.Visibility.Visible;
                CloseButtonVisibility = System.Windows.Visibility.Collapsed;
            }

            // The include checkbox applies only to project comments, and only while the window is
            // editable.
            if (IsReadOnly || SelectedComment == null || SelectedComment.CommentType == CommentViewModelType.DeviceComment)
            {
                CheckBoxVisibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                CheckBoxVisibility = System.Windows.Visibility.Visible;
            }
            
            // The text field is locked in read-only mode, with no selection, or when the selected
            // comment's edit mode is ReadOnly, for example when its option is NotAllowed.
            TextFieldIsReadOnly = IsReadOnly || SelectedComment == null || SelectedComment.CommentEditMode == EditMode.ReadOnly;
        }

        /// <summary>
        /// Called when the underlying window is activated.
        /// </summary>
        /// <param name="windowContext">The window context.</param>
        public void OnActivated(IWindowContext windowContext)
        {
        }

        /// <summary>
        /// Callback for the underlying window when it is closing.
        /// </summary>
        /// <param name="dialogResult">The requested dialog result.</param>
        /// <param name="e">An argument for indicating whether the window should be closed.</param>
        public bool? OnClosing(bool? dialogResult, CancelEventArgs e)
        {
            return dialogResult;
        }

        private void OnClose()
        {
            ClosingRequested(this, new ClosingDialogEventArgs(false));
        }

        private void OnCancel()
        {
            // Cancel gives the same false result as Close, but edits made through CommentViewModel
            // have already been written to the models.
            ClosingRequested(this, new ClosingDialogEventArgs(false));
        }

        private void OnOk()
        {
            ClosingRequested(this, new ClosingDialogEventArgs(true));
        }
    }
}
