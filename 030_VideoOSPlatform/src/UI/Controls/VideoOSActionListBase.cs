using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using VideoOS.Platform.UI.Automation.AutomationPeers;
using VideoOS.Platform.UI.Controls.ActionLists.Internal;
using VideoOS.Platform.UI.Extensions;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// This is the base class for all VideoOS ActionList controls. This control is meant to group and display <see cref="VideoOSActionBase"/>
    /// as commands, for example, to display a toolbar.
    /// </summary>
    public abstract class VideoOSActionListBase : Control
    {
        /// <summary>
        /// Initial gap between hosted actions, used as the default value of the Spacing property.
        /// </summary>
        internal const double DefaultSpacing = 2.0;

        /// <summary>
        /// DependencyProperty for <see cref="Actions"/> property.
        /// </summary>
        public static readonly DependencyProperty ActionsProperty =
            DependencyProperty.Register(nameof(Actions), typeof(ICollection<VideoOSActionBase>), typeof(VideoOSActionListBase), new PropertyMetadata(null));

        /// <summary>
        /// DependencyProperty for <see cref="Spacing"/> property.
        /// </summary>
        public static readonly DependencyProperty SpacingProperty =
            DependencyProperty.Register(nameof(Spacing), typeof(double), typeof(VideoOSActionListBase), new PropertyMetadata(DefaultSpacing));

        /// <summary>
        /// DependencyProperty key for <see cref="IsOpen"/> property.
        /// </summary>
        internal static readonly DependencyPropertyKey IsOpenPropertyKey =
            DependencyProperty.RegisterReadOnly(nameof(IsOpen), typeof(bool), typeof(VideoOSActionListBase), new FrameworkPropertyMetadata(false));
        #region private Fields

        /// <summary>
        /// Stays null until a template is applied, which is why every use outside OnApplyTemplate
        /// goes through a null-conditional call.
        /// </summary>
        private ActionsPresenter _actionsPresenter;
        #endregion

        /// <summary>
        /// Gets or sets the list of <see cref="VideoOSActionBase"/>
        /// to be displayed by the Control.
        /// </summary>
        public ICollection<VideoOSActionBase> Actions
        {
            get { return (ICollection<VideoOSActionBase>)GetValue(ActionsProperty); }
            set { SetValue(ActionsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the spacing between actions hosted in this control.
        /// </summary>
        public double Spacing
        {
            get { return (double)GetValue(SpacingProperty); }
            set { SetValue(SpacingProperty, value); }
        }

        /// <summary>
        /// Gets whether an action or a sub-action is opened in any contained <see cref="VideoOSDropDown"/>.
        /// </summary>
        /// <seealso cref="VideoOSDropDown.IsOpen"/>
        public bool IsOpen
        {
            // The public getter reads through the key's DependencyProperty, while the setter needs
            // the key itself, so only this class and derived classes can change IsOpen.
            get { return (bool)GetValue(IsOpenPropertyKey.DependencyProperty); }
            protected set { SetValue(IsOpenPropertyKey, value); }
        }

        /// <summary>
        /// DependencyProperty for <see cref="AreActionsFocusable"/> property.
        /// </summary>
        public static readonly DependencyProperty AreActionsFocusableProperty =
            DependencyProperty.Register(nameof(AreActionsFocusable), typeof(bool), typeof(VideoOSActionListBase), new PropertyMetadata(true));

        /// <summary>
        /// If true, gives focus to the action list when opening a dropdown, and lets other actions in the list take focus. This lets you use the arrow keys to navigate the action list. If false, focus is not given to the action list when opening a dropdown, and other actions to not receive the focus. This reverts back to the <see cref="VideoOSActionListBase"/> behavior where the arrow keys don't work to navigate between actions, but navigates between windows instead.
        /// </summary>
        public bool AreActionsFocusable
        {
            get { return (bool)GetValue(AreActionsFocusableProperty); }
            set { SetValue(AreActionsFocusableProperty, value); }
        }

        static VideoOSActionListBase()
        {
            // Actions line up on the right by default unless a style or the caller sets
            // HorizontalContentAlignment.
            HorizontalContentAlignmentProperty.OverrideMetadata(typeof(VideoOSActionListBase), new FrameworkPropertyMetadata(HorizontalAlignment.Right));
        }

        internal VideoOSActionListBase()
        {
            // The presenter positions its children from the list's actual width, so every size
            // change has to be passed on to it.
            SizeChanged += VideoOSActionListBase_SizeChanged;
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call
        /// <see cref="M:System.Windows.Controls.Control.ApplyTemplate" />. In simplest terms, this means the method is called just before a UI element
        /// displays in an application. For more information, see Remarks.
        /// </summary>
        /// <seealso cref="FrameworkElement.OnApplyTemplate" />
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The template must contain an ActionsPresenter named PART_ActionsPresenter, because
            // the event subscription on the next line dereferences it without a null check.
            _actionsPresenter = this.GetTemplateChild<ActionsPresenter>("PART_ActionsPresenter");
            // When the template is applied again, a new handler is attached to the new presenter,
            // and the previous presenter keeps its old subscription.
            _actionsPresenter.IsOpenChanged += ActionsPresenter_IsOpenChanged;
        }

        private void ActionsPresenter_IsOpenChanged(object sender, System.EventArgs e)
        {
            // IsOpen mirrors the presenter's state and is only ever set here, so it tracks
            // dropdowns opening and closing inside the list.
            IsOpen = ((ActionsPresenter)sender).IsOpen;
        }

        private void VideoOSActionListBase_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // A resize that happens before any template has been applied is ignored, and the
            // layout is only refreshed on the next size change.
            _actionsPresenter?.UpdateChildPositions(ActualWidth);
        }

        internal FrameworkElement GetActionFrameworkElementUnderMouseCursor()
        {
            // Returns null if no template has been applied yet.
            return _actionsPresenter?.GetActionFrameworkElementUnderMouseCursor();
        }

        internal FrameworkElement GetFrameworkElementForAction(VideoOSActionBase action)
        {
            // Returns null if no template has been applied yet, the same as the lookup under the
            // mouse cursor.
            return _actionsPresenter?.GetFrameworkElementForAction(action);
        }

        /// <summary>
        /// Creates AutomationPeer (<see cref="UIElement.OnCreateAutomationPeer"/>)
        /// </summary>
        /// <returns></returns>
        protected override System.Windows.Automation.Peers.AutomationPeer OnCreateAutomationPeer()
        {
            return new VideoOSActionListBaseAutomationPeer(this);
        }
    }
}
