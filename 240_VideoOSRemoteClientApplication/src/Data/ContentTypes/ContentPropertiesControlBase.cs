using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes
{
    /// <summary>
    /// The properties control that a content type gives for a view item, shown by the properties panel (a WPF control,
    /// or a WinForms control in a host); the panel closes it when it shows another.
    /// </summary>
    public abstract class ContentPropertiesControlBase : UIComponentBase
    {
        /// <summary>
        /// The view item whose properties the control shows.
        /// </summary>
        protected readonly ViewItemBase _viewItem;

        /// <summary>
        /// A WPF properties control of the view item, shown in a <see cref="ContentPropertiesControlWpfBase"/>.
        /// </summary>
        protected ContentPropertiesControlBase([NotNull] ViewItemBase viewItem, [NotNull] IWorkroom workroom)
            : base(workroom, new ContentPropertiesControlWpfBase())
        {
            _viewItem = viewItem;
        }

        protected ContentPropertiesControlBase([NotNull] IWorkroom workroom, [NotNull] object uiComponent)
            : base(workroom, uiComponent)
        {
        }

        /// <summary>
        /// A properties control of the view item in its own Windows Forms or WPF control (see <see cref="UIComponentBase"/>).
        /// </summary>
        protected ContentPropertiesControlBase([NotNull] ViewItemBase viewItem, [NotNull] IWorkroom workroom, [NotNull] object uiComponent)
            : base(workroom, uiComponent)
        {
            _viewItem = viewItem;
        }

        /// <summary>
        /// Lets go of what the control holds; the panel calls it before dropping the control.
        /// </summary>
        public virtual void Close()
        {
        }
    }
}
