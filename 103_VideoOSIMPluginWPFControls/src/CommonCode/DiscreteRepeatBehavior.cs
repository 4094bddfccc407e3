/*
 * Plays a storyboard on the attached element again and again while IsActive is true, starting each
 * new run from the storyboard's Completed handler. Changes to either dependency property go
 * through the static PropertyChanged callback to Update(e), which unhooks the old storyboard,
 * hooks the new one, then calls Update() to decide whether to begin. _isStoryboardActive records
 * that a run is under way so Begin is not called twice. Setting IsActive to false does not stop
 * the current run; the flag clears when that run completes or when the element unloads.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Markup;

using Microsoft.Xaml.Behaviors;

namespace VideoOS.IM.Plugin.WPFControls.CommonCode
{
    [ContentProperty("Storyboard")]
    public class DiscreteRepeatBehavior : Behavior<FrameworkElement>
    {
        public static readonly DependencyProperty StoryboardProperty =
            DependencyProperty.Register(nameof(Storyboard), typeof(Storyboard), typeof(DiscreteRepeatBehavior),
                new FrameworkPropertyMetadata(null, PropertyChanged));

        public static readonly DependencyProperty IsActiveProperty =
            DependencyProperty.Register(nameof(IsActive), typeof(bool), typeof(DiscreteRepeatBehavior),
                new FrameworkPropertyMetadata(false, PropertyChanged));

        private bool _isStoryboardActive;

        public Storyboard Storyboard
        {
            get => (Storyboard)GetValue(StoryboardProperty);
            set => SetValue(StoryboardProperty, value);
        }

        public bool IsActive
        {
            get => (bool)GetValue(IsActiveProperty);
            set => SetValue(IsActiveProperty, value);
        }

        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.Unloaded += AssociatedObject_Unloaded;
            // Properties set before attaching could not start anything, because Update() requires
            // AssociatedObject, so check again now.
            Update();
        }

        private void AssociatedObject_Unloaded(object sender, RoutedEventArgs e)
        {
            // Stop is called only when a run was started, and the flag is cleared so nothing is
            // treated as running afterwards.
            if (_isStoryboardActive)
            {
                _isStoryboardActive = false;
                Storyboard?.Stop(AssociatedObject);
            }

            AssociatedObject.Unloaded -= AssociatedObject_Unloaded;
        }

        private static void PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as DiscreteRepeatBehavior)?.Update(e);
        }

        private void Update(DependencyPropertyChangedEventArgs e)
        {
            if (e.Property == StoryboardProperty && e.OldValue != null)
            {
                var oldStoryboard = e.OldValue as Storyboard;
                oldStoryboard.Stop(AssociatedObject);
                oldStoryboard.Completed -= newStoryboard_Completed;
            }

            if (e.Property == StoryboardProperty && e.NewValue != null)
            {
                // Clear the flag so the Update() call below can begin the new storyboard at once
                // when IsActive is already true.
                _isStoryboardActive = false;
                (e.NewValue as Storyboard).Completed += newStoryboard_Completed;
            }

            Update();
        }

        private void Update()
        {
            if (IsActive && !_isStoryboardActive && Storyboard != null && AssociatedObject != null)
            {
                // Passing true makes the run controllable, which Stop(AssociatedObject) needs on
                // unload and when the storyboard is replaced.
                Storyboard.Begin(AssociatedObject, true);
                _isStoryboardActive = true;
            }
        }

        private void newStoryboard_Completed(object sender, EventArgs e)
        {
            // While still active, the run restarts and the flag stays true; otherwise clearing the
            // flag lets a later change of IsActive to true start a new run.
            if (IsActive)
            {
                Storyboard.Begin(AssociatedObject, true);
            }
            else
            {
                _isStoryboardActive = false;
            }
        }
    }
}
