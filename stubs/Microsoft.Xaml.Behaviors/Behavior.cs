// Stand-in for Microsoft.Xaml.Behaviors: the base of a behavior that is attached to one element
// (103's numeric text box and repeat button behaviors, 066's grid paging and 155's decimal text box
// behaviors derive from it).
using System.Windows;

namespace Microsoft.Xaml.Behaviors
{
    /// <summary>
    /// A behavior: it hooks the element it is attached to and unhooks it when detached.
    /// </summary>
    public abstract class Behavior : DependencyObject
    {
        protected DependencyObject AssociatedObject { get; private set; }

        public void Attach(DependencyObject dependencyObject)
        {
            AssociatedObject = dependencyObject;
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

    /// <summary>
    /// A behavior of elements of type <typeparamref name="T"/>.
    /// </summary>
    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected new T AssociatedObject => (T)base.AssociatedObject;
    }
}
