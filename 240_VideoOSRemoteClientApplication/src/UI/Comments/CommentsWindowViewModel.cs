/*
 * The view model for the comments dialog. It holds a copy of the supplied comments, the selected
 * comment and a read-only flag. UpdateWindowState derives the title, description, button
 * visibilities, checkbox visibility and text-field lock from that state. It runs at the end of
 * construction and again whenever the selection or the read-only flag actually changes. OK, Cancel
 * and Close each raise ClosingRequested: OK with a true result, the other two with false.
 * OnClosing passes the result through unchanged.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using VideoOS.RemoteClient.Application.UI.Comments.resources;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.UI.Common.Controllers;

namespace VideoOS.RemoteClient.Application.UI.Comments
{
    public class CommentsWindowViewModel : ViewModelBase, IDialogViewModel
    {
        private readonly ObservableCollection<CommentViewModel> _comments;
        private readonly DelegateCommand _okCommand;
        private readonly DelegateCommand _cancelCommand;
        private readonly DelegateCommand _closeCommand;

        /// <summary>
        /// The comments are copied into a new ObservableCollection, so later changes to the
        /// caller's collection do not appear in the dialog.
        /// </summary>
        public CommentsWindowViewModel(ICollection<CommentViewModel> inputComments, bool alwaysIncludeProjectComment)
        {
            _okCommand = new DelegateCommand(_ => OnOk());
            _cancelCommand = new DelegateCommand(_ => OnCancel());
            _closeCommand = new DelegateCommand(_ => OnClose());

            AlwaysIncludeThisProjectComment = alwaysIncludeProjectComment;
            _comments = new ObservableCollection<CommentViewModel>(inputComments);
            // Reads through the Comments property, which requires the collection to be assigned
            // first. An empty list leaves the selection null.
            if (Comments.Count > 0)
            {
                SelectedComment = Comments[0];
            }

            // With an empty list, no selection change triggers an update, so the explicit call
            // that follows makes sure the title, buttons and lock are always set once.
            IsReadOnly = false;
            UpdateWindowState();
        }

        /// <summary>
        /// Leaves AlwaysIncludeThisProjectComment off.
        /// </summary>
        public CommentsWindowViewModel(ICollection<CommentViewModel> inputComments)
            : this(inputComments, false)
        { }

        public DelegateCommand OkCommand => _okCommand;
        public DelegateCommand CancelCommand => _cancelCommand;
        public DelegateCommand CloseCommand => _closeCommand;

        public ObservableCollection<CommentViewModel> Comments => _comments;

        private CommentViewModel _selectedComment;
        public CommentViewModel SelectedComment
        {
            get
            {
                return _selectedComment;
            }
            set
            {
                // The window state is recomputed only when SetProperty reports a change. Editing
                // the selected comment's own edit mode does not trigger it.
                if (SetProperty(ref _selectedComment, value))
                {
                    UpdateWindowState();
                }
            }
        }

        private bool _isReadOnly;
        public bool IsReadOnly
        {
            get
            {
                return _isReadOnly;
            }
            set
            {
                if (SetProperty(ref _isReadOnly, value))
                {
                    UpdateWindowState();
                }
            }
        }

        private bool _textFieldIsReadOnly;
        /// <summary>
        /// Computed by UpdateWindowState. A value set from outside is overwritten at the next
        /// update.
        /// </summary>
        public bool TextFieldIsReadOnly
        {
            get
            {
                return _textFieldIsReadOnly;
            }
            set
            {
                SetProperty(ref _textFieldIsReadOnly, value);
            }
        }

        private string _windowTitle;
        public string WindowTitle
        {
            get
            {
                return _windowTitle;
            }
            set
            {
                SetProperty(ref _windowTitle, value);
            }
        }

        private string _windowDescription;
        public string WindowDescription
        {
            get
            {
                return _windowDescription;
            }
            set
            {
                SetProperty(ref _windowDescription, value);
            }
        }

        private Visibility _checkBoxVisibility;
        public Visibility CheckBoxVisibility
        {
            get
            {
                return _checkBoxVisibility;
            }
            set
            {
                SetProperty(ref _checkBoxVisibility, value);
            }
        }

        private Visibility _closeButtonVisibility;
        public Visibility CloseButtonVisibility
        {
            get
            {
                return _closeButtonVisibility;
            }
            set
            {
                SetProperty(ref _closeButtonVisibility, value);
            }
        }

        private Visibility _okAndCancelButtonVisibility;
        public Visibility OkAndCancelButtonVisibility
        {
            get
            {
                return _okAndCancelButtonVisibility;
            }
            set
            {
                SetProperty(ref _okAndCancelButtonVisibility, value);
            }
        }

        /// <summary>
        /// Only stored and reported here. Nothing in this class reads it.
        /// </summary>
        private bool _alwaysIncludeThisProjectComment;

        public bool AlwaysIncludeThisProjectComment
        {
            get
            {
                return _alwaysIncludeThisProjectComment;
            }
            set
            {
                SetProperty(ref _alwaysIncludeThisProjectComment, value);
            }
        }

        private void UpdateWindowState()
        {
            // Read-only mode shows only Close and no description. Edit mode shows OK and Cancel
            // and hides Close.
            if (_isReadOnly)
            {
                WindowTitle = Strings.CommentsWindow_DialogTitle_ReadOnlyMode;
                WindowDescription = "";
                OkAndCancelButtonVisibility = Visibility.Collapsed;
                CloseButtonVisibility = Visibility.Visible;
            }
            else
            {
                WindowTitle = Strings.CommentsWindow_DialogTitle_EditMode;
                WindowDescription = Strings.CommentsWindow_Description_EditMode;
                OkAndCancelButtonVisibility = Visibility.Visible;
                CloseButtonVisibility = Visibility.Collapsed;
            }
            // The checkbox appears only in edit mode with a project comment selected. For example,
            // a selected device comment, or no selection at all, collapses it.
            if (IsReadOnly || SelectedComment == null || SelectedComment.CommentType == CommentViewModelType.DeviceComment)
            {
                CheckBoxVisibility = Visibility.Collapsed;
            }
            else
            {
                CheckBoxVisibility = Visibility.Visible;
            }

            // The text is locked when the dialog is read-only, when nothing is selected, or when
            // the selected comment's edit mode is ReadOnly.
            TextFieldIsReadOnly = IsReadOnly || SelectedComment == null || SelectedComment.CommentEditMode == Data.Export.EditMode.ReadOnly;
        }

        /// <summary>
        /// Activation needs no work for this dialog.
        /// </summary>
        public void OnActivated(IWindowContext windowContext)
        {
        }

        /// <summary>
        /// Starts with an empty handler, so raising the event never meets a null delegate even with
        /// no subscribers.
        /// </summary>
        public event ClosingDialogEventHandler ClosingRequested =
            delegate { };

        /// <summary>
        /// Returns the incoming result and leaves the cancel arguments untouched, so this view
        /// model never blocks or changes a close.
        /// </summary>
        public bool? OnClosing(bool? dialogResult, System.ComponentModel.CancelEventArgs e)
        {
            return dialogResult;
        }

        /// <summary>
        /// Close and Cancel both report false, and only OK reports true.
        /// </summary>
        private void OnClose()
        {
            ClosingRequested(this, new ClosingDialogEventArgs(false));
        }

        private void OnCancel()
        {
            ClosingRequested(this, new ClosingDialogEventArgs(false));
        }

        private void OnOk()
        {
            ClosingRequested(this, new ClosingDialogEventArgs(true));
        }
    }
}
