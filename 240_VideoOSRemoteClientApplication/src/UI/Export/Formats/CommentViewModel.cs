using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Application.UI.Export.Formats
{
    /// <summary>
    /// This class is a ViewModel representing a comment (device comment or project comment).
    /// </summary>
    public class CommentViewModel : ViewModelBase
    {
        /// <summary>
        /// Gets the underlying model.
        /// </summary>
        public CommentData Model { get; }

        /// <summary>
        /// Gets the type of the comment.
        /// </summary>
        public CommentViewModelType CommentType => Model.IsProjectComment ? CommentViewModelType.ProjectComment : CommentViewModelType.DeviceComment;

        /// <summary>
        /// Gets the id of the comment.
        /// </summary>
        public string Id => Model.Id;

        /// <summary>
        /// Gets the display name of the comment.
        /// </summary>
        public string DisplayName => Model.DisplayName;

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        public string Text
        {
            // Text and CommentEditMode store their values straight on the shared CommentData, so
            // edits reach the model immediately and are not undone by Cancel.
            get => Model.Text;
            // Change notification is raised through the property expression while the value is
            // written to the model.
            set => SetProperty(() => Text, val => Model.Text = val, value);
        }

        /// <summary>
        /// Gets or sets the comment edit mode.
        /// </summary>
        public EditMode CommentEditMode
        {
            get => Model.CommentEditMode;
            set => SetProperty(() => CommentEditMode, val => Model.CommentEditMode = val, value);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommentViewModel"/> class.
        /// </summary>
        public CommentViewModel(CommentData model)
        {
            Model = model;
        }
    }
}
