/*
 * Row control for one access control event, bound to an AccessControlEventViewModel as its
 * DataContext. On load it may play a slide-in animation. Clicking the search image filters the
 * event list by the row's cardholder name, and clicking the time text raises TimeTextClicked for
 * the host to handle.
 */
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using VideoOS.RemoteClient.AccessControl;
using VideoOS.RemoteClient.AccessControl.Interfaces;
using VideoOS.UI.Common.IoC.DoNotUse;

namespace VideoOS.RemoteClient.Application.Data.AccessControl.ViewItemAddIn
{
    /// <summary>
    /// Interaction logic for ACItemUserControl.xaml
    /// </summary>
    public partial class ACItemUserControl : UserControl
    {
        /// <summary>
        /// The empty delegate keeps the event non-null, so the Invoke call below needs no null
        /// check.
        /// </summary>
        public event System.EventHandler TimeTextClicked = delegate { };

        public ACItemUserControl()
        {
            InitializeComponent();
        }

        private void FrameworkElement_OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            var viewModel = DataContext as AccessControlEventViewModel;

            // Only rows whose view model asks for it animate; a DataContext of any other type
            // skips the animation.
            if (viewModel != null && viewModel.Animate)
            {
                var duration = new System.Windows.Duration(System.TimeSpan.FromMilliseconds(500));

                // Both animations run for 500 ms on _mainGrid. It slides from 170 units to the
                // right back to its place with a cubic ease-out, while its opacity fades from 0 to
                // 1. The X path needs _mainGrid's RenderTransform to expose an X property, as a
                // TranslateTransform does.
                var doubleAnimation = new System.Windows.Media.Animation.DoubleAnimation(170, 0, duration);
                doubleAnimation.EasingFunction = new CubicEase {EasingMode = EasingMode.EaseOut};

                var doubleAnimationOpacity = new System.Windows.Media.Animation.DoubleAnimation(0, 1, duration);

                var sb = new Storyboard
                {
                    Children = {doubleAnimation}
                };

                Storyboard.SetTarget(doubleAnimation, _mainGrid);
                Storyboard.SetTargetProperty(doubleAnimation, new System.Windows.PropertyPath("RenderTransform.X"));
                sb.Children.Add(doubleAnimationOpacity);
                Storyboard.SetTarget(doubleAnimationOpacity, _mainGrid);
                Storyboard.SetTargetProperty(doubleAnimationOpacity, new System.Windows.PropertyPath(OpacityProperty));

                sb.Begin();
            }
        }

        private void _searchImageBorder_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var viewModel = DataContext as AccessControlEventViewModel;
            if (viewModel != null)
            {
                // The filter manager is resolved on each click rather than kept.
                // CredentialHolderName stays null until the view model's cardholder lookup
                // succeeds.
                var accessEventFilterManager = NotRecommendedIoCUtils.ResolveDependency<IAccessEventFilterManager>();

                accessEventFilterManager.SetEventListSearchFilter(viewModel.CredentialHolderName);
            }
        }

        private void _timeTextBlock_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TimeTextClicked.Invoke(this, new System.EventArgs());
        }
    }
}
