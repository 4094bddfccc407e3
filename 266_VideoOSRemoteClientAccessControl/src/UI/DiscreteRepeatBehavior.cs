/*
 * Loops a storyboard on the attached element while IsActive is true. It restarts the storyboard
 * only when a run completes, so clearing IsActive lets the current pass finish instead of cutting
 * it off. Attaching and any change to Storyboard or IsActive go through Update, which begins the
 * storyboard only when no run is in progress. The Completed handler then either begins it again or
 * marks it inactive, and unloading stops the animation.
 */
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using Microsoft.Xaml.Behaviors;

namespace VideoOS.RemoteClient.AccessControl.UI
{
    /// <summary>
    /// ContentProperty lets the storyboard be written directly as the behavior's XAML content.
    /// </summary>
    [ContentProperty("Storyboard")]
    public class DiscreteRepeatBehavior : Behavior<FrameworkElement>
    {
        #region StoryBoard

        public static readonly DependencyProperty StoryboardProperty =
            DependencyProperty.Register("Storyboard", typeof(Storyboard), typeof(DiscreteRepeatBehavior),
                new FrameworkPropertyMetadata(null, PropertyChanged));

        public Storyboard Storyboard
        {
            get { return (Storyboard)GetValue(StoryboardProperty); }
            set { SetValue(StoryboardProperty, value); }
        }
        #endregion
        #region IsActive

        public static readonly DependencyProperty IsActiveProperty =
            DependencyProperty.Register("IsActive", typeof(bool), typeof(DiscreteRepeatBehavior),
                new FrameworkPropertyMetadata(false, PropertyChanged));

        /// <summary>
        /// True from a Begin until a run completes with IsActive false, the element unloads, or a
        /// new storyboard is assigned.
        /// </summary>
        private bool _isStoryboardActive;

        public bool IsActive
        {
            get { return (bool)GetValue(IsActiveProperty); }
            set { SetValue(IsActiveProperty, value); }
        }
        #endregion

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Unloaded += AssociatedObject_Unloaded;
            Update();
        }

        private void AssociatedObject_Unloaded(object sender, RoutedEventArgs e)
        {
            // Stop on the element works only because every Begin below starts the storyboard as
            // controllable for this element.
            if (_isStoryboardActive)
            {
                _isStoryboardActive = false;
                if (Storyboard != null)
                    Storyboard.Stop(AssociatedObject);
            }
            AssociatedObject.Unloaded -= AssociatedObject_Unloaded;
        }

        private static void PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as DiscreteRepeatBehavior).Update(e);
        }

        private void Update(DependencyPropertyChangedEventArgs e)
        {
            // The old storyboard is stopped and unhooked so its completion can no longer restart
            // anything.
            if (e.Property == StoryboardProperty && e.OldValue != null)
            {
                Storyboard oldStoryboard = e.OldValue as Storyboard;
                oldStoryboard.Stop(AssociatedObject);
                oldStoryboard.Completed -= newStoryboard_Completed;
            }
            if (e.Property == StoryboardProperty && e.NewValue != null)
            {
                // Resetting the flag lets the following Update begin the new storyboard at once if
                // IsActive is already true.
                _isStoryboardActive = false;
                (e.NewValue as Storyboard).Completed += newStoryboard_Completed;
            }
            Update();
        }

        private void Update()
        {
            if (IsActive && !_isStoryboardActive && Storyboard != null && AssociatedObject != null)
            {
                Storyboard.Begin(AssociatedObject, true);
                _isStoryboardActive = true;
            }
        }

        private void newStoryboard_Completed(object sender, System.EventArgs e)
        {
            // IsActive is only read here at the end of a pass; for example, if it is cleared
            // halfway through a two-second run, the run finishes, the flag is cleared, and setting
            // IsActive true later restarts it through Update.
            if (IsActive)
                Storyboard.Begin(AssociatedObject, true);
            else
                _isStoryboardActive = false;
        }
    }
}
