// Stand-in for Microsoft.Xaml.Behaviors: the base of a behavior that is attached to one element
// (103's numeric text box and repeat button behaviors derive from it).
using System.Windows;

namespace Microsoft.Xaml.Behaviors
{
    /// <summary>
    /// A behavior of elements of type <typeparamref name="T"/>: it hooks the element when attached and unhooks it when detached.
    /// </summary>
    public abstract class Behavior<T> : DependencyObject where T : DependencyObject
    {
        protected T AssociatedObject { get; private set; }

        public void Attach(DependencyObject dependencyObject)
        {
            AssociatedObject = (T)dependencyObject;
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            AssociatedObject = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }
    }
}
