/*
 * Wraps one CommentData for binding. Every read passes straight through to the model, and Text and
 * CommentEditMode write their new values back into the model, so the model is the only store of
 * state. CommentType is derived each time from the model's IsProjectComment flag rather than
 * stored.
 */
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Application.UI.Comments
{
    public class CommentViewModel : ViewModelBase
    {
        public CommentData Model { get; }

        public CommentViewModelType CommentType
        {
            get
            {
                // A comment that is not a project comment is always treated as a device comment.
                return Model.IsProjectComment ? CommentViewModelType.ProjectComment : CommentViewModelType.DeviceComment;
            }
        }

        public string Id
        {
            get
            {
                return Model.Id;
            }
        }
        public string DisplayName
        {
            get
            {
                return Model.DisplayName;
            }
        }

        public string Text
        {
            get
            {
                return Model.Text;
            }

            set
            {
                // This SetProperty overload takes a getter expression and a setter delegate, so
                // the value is written into the model instead of a backing field.
                SetProperty(() => Text, val => Model.Text = val, value);
            }
        }

        public EditMode CommentEditMode
        {
            get
            {
                return Model.CommentEditMode;
            }
            set
            {
                SetProperty(() => CommentEditMode, val => Model.CommentEditMode = val, value);
            }
        }

        public CommentViewModel(CommentData model)
        {
            Model = model;
        }
    }
}
