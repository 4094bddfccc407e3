/*
 * Lets XAML flag an element for theming by setting the attached property AttachResources to true.
 * Setting it queues the element on the singleton and raises AttachResourcesRequested. The theme
 * controller handles the event by draining the queue through TryDequeueNextRequestor. Queued
 * elements are held strongly until they are dequeued. The queue has no locking, so callers are
 * expected to stay on one thread.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace VideoOS.RemoteClient.Application.Controllers.Theme
{
    public class ThemeControllerReference : FrameworkElement
    {
        #region Singleton infrastructure

        /// <summary>
        /// Created once in the static initializer and shared through Instance, both by the change
        /// callback and by the theme controller.
        /// </summary>
        private static ThemeControllerReference _instance = new ThemeControllerReference();

        public static ThemeControllerReference Instance => _instance;

        #endregion

        public event EventHandler AttachResourcesRequested;

        #region AttachResources dependency property
        /// <summary>
        /// Defaults to false, and WPF calls the changed callback only when the value actually
        /// changes. Setting true twice queues the element once. Setting false on an untouched
        /// element does nothing, but setting it back to false after true throws.
        /// </summary>
        public static readonly DependencyProperty AttachResourcesProperty =
            DependencyProperty.RegisterAttached(
                "AttachResources",
                typeof(bool),
                typeof(ThemeControllerReference),
        new FrameworkPropertyMetadata(false, AttachResourcesPropertyChanged));

        /// <summary>
        /// Elements that are not FrameworkElements are ignored silently.
        /// </summary>
        private static void AttachResourcesPropertyChanged(DependencyObject attachedObject, DependencyPropertyChangedEventArgs e)
        {
            if (attachedObject is FrameworkElement requestor)
            {
                if ((bool)e.NewValue)
                {
                    // The element is enqueued before the event is raised, so a handler that drains
                    // the queue already finds it.
                    Instance._requestorQueue.Enqueue(requestor);

                    Instance.OnAttachResourcesRequested();
                }
                else
                    throw new InvalidOperationException("'false' is not a valid value for 'AttachResources'.");
            }
        }

        [SuppressMessage("Microsoft.Naming", "CA1719:ParameterNamesShouldNotMatchMemberNames", MessageId = "0#")] 
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "0#")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0#")]
        public static bool GetAttachResources(DependencyObject attachedObject)
        {
            // Unboxes the stored value, which is false unless it was set.
            return (bool)attachedObject.GetValue(AttachResourcesProperty);
        }

        [SuppressMessage("Microsoft.Naming", "CA1719:ParameterNamesShouldNotMatchMemberNames", MessageId = "0#")] 
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "0#")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0#")]
        public static void SetAttachResources(DependencyObject attachedObject, bool value)
        {
            attachedObject.SetValue(AttachResourcesProperty, value);
        }

        #endregion

        #region AttachResources infrastructure

        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification="Reviewed")] 
        private System.Collections.Generic.Queue<FrameworkElement> _requestorQueue = new System.Collections.Generic.Queue<FrameworkElement>();

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")] 
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0#")]
        public FrameworkElement TryDequeueNextRequestor()
        {
            if (_requestorQueue.Count > 0)
                return _requestorQueue.Dequeue();
            else
                return null;
        }

        /// <summary>
        /// Raised synchronously, once per queued element.
        /// </summary>
        protected void OnAttachResourcesRequested()
        {
            AttachResourcesRequested?.Invoke(this, EventArgs.Empty);
        }
        #endregion
    }
}
