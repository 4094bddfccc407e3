/*
 * Plays a storyboard on its element again and again while IsActive is true, restarting it from its
 * Completed event. Changes to either dependency property go through Update, which begins the
 * storyboard only when active, attached and not already running. Replacing the storyboard stops
 * the old one and moves the Completed handler to the new one. Unloading the element stops a
 * running storyboard and unhooks the unload handler.
 */
using System;
using System.Windows;
using System.Windows.Interactivity;
using System.Windows.Media.Animation;
using System.Windows.Markup;

namespace VideoOS.RemoteClient.Application.UI.Notification.EvidenceLock.UI
{
    /// <summary>
    /// Discrete repeat behaviour.
    /// </summary>
    [ContentProperty("Storyboard")]
    public class DiscreteRepeatBehavior : Behavior<FrameworkElement>
    {
        /// <summary>
        /// Dependency property for storyboard.
        /// </summary>
        public static readonly DependencyProperty StoryboardProperty =
            DependencyProperty.Register(
                "Storyboard",
                typeof(Storyboard),
                typeof(DiscreteRepeatBehavior),
                new FrameworkPropertyMetadata(null, new PropertyChangedCallback(DiscreteRepeatBehavior.PropertyChanged)));

        /// <summary>
        /// Dependency property for the active state.
        /// </summary>
        public static readonly DependencyProperty IsActiveProperty =
            DependencyProperty.Register(
                "IsActive",
                typeof(bool),
                typeof(DiscreteRepeatBehavior),
                new FrameworkPropertyMetadata(false, new PropertyChangedCallback(DiscreteRepeatBehavior.PropertyChanged)));

        /// <summary>
        /// Set when Update begins a run. Cleared when a completion finds IsActive false, when the
        /// element unloads, or when a new storyboard is set. It keeps Update from starting a second
        /// run.
        /// </summary>
        private bool _isStoryboardActive;

        /// <summary>
        /// Gets or sets the Storyboard property.  This dependency property 
        /// indicates the storyboard to play.
        /// </summary>
        public Storyboard Storyboard
        {
            get
            {
                return (Storyboard)GetValue(StoryboardProperty);
            }

            set
            {
                SetValue(StoryboardProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the IsActive property.  This dependency property 
        /// indicates if the dependency property is active or not.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return (bool)GetValue(IsActiveProperty);
            }

            set
            {
                SetValue(IsActiveProperty, value);
            }
        }

        /// <summary>
        /// Called after the behavior is attached to an AssociatedObject.
        /// </summary>
        /// <remarks>Override this to hook up functionality to the AssociatedObject.</remarks> 
        protected override void OnAttached()
        {
            base.OnAttached();

            // Hooked before the first Update so a run started here can be stopped on unload.
            AssociatedObject.Unloaded += new RoutedEventHandler(AssociatedObject_Unloaded);
            // Property callbacks that ran before attachment found AssociatedObject null and
            // started nothing. This call starts the storyboard for values set earlier.
            this.Update();
        }

        private void AssociatedObject_Unloaded(object sender, RoutedEventArgs e)
        {
            if (_isStoryboardActive)
            {
                _isStoryboardActive = false;
                if (Storyboard != null)
                {
                    // Stop is given the element because Begin used it as the containing object
                    // with control enabled.
                    this.Storyboard.Stop(this.AssociatedObject);
                }
            }

            AssociatedObject.Unloaded -= new RoutedEventHandler(AssociatedObject_Unloaded);
        }

        private static void PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var behavior = (d as DiscreteRepeatBehavior);
            behavior.Update(e);
        }

        private void Update(DependencyPropertyChangedEventArgs e)
        {
            // The old storyboard is stopped on this element and loses the Completed handler, so it
            // cannot restart itself.
            if (e.Property == StoryboardProperty && e.OldValue != null)
            {
                var o = (e.OldValue as Storyboard);
                o.Stop(this.AssociatedObject);
                o.Completed -= new EventHandler(newStoryboard_Completed);
            }

            if (e.Property == StoryboardProperty && e.NewValue != null)
            {
                // Cleared so the following Update starts the new storyboard even if the old one
                // was running.
                _isStoryboardActive = false;
                var o = (e.NewValue as Storyboard);
                o.Completed += new EventHandler(newStoryboard_Completed);
            }

            this.Update();
        }

        private void Update()
        {
            if (IsActive && !_isStoryboardActive && Storyboard != null && AssociatedObject != null)
            {
                // Passing true makes the run controllable, which the later Stop calls need.
                Storyboard.Begin(AssociatedObject, true);
                _isStoryboardActive = true;
            }
        }

        private void newStoryboard_Completed(object sender, EventArgs e)
        {
            // Setting IsActive to false does not stop the current run. It finishes and the flag
            // clears here, so a later true starts it again through Update. Switching false then
            // true before completion just keeps looping from here.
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
