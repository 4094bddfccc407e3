using System;
using System.Windows;

namespace VideoOS.UI.Common.WPF.Behaviors;

/// <summary>
/// Base of the behaviors that are attached to an element from code (<see cref="Attach"/>/<see cref="Detach"/>).
/// The element is held weakly; <see cref="OnSetup"/> runs while it is loaded and <see cref="OnCleanup"/>
/// when it is unloaded or the behavior is detached, so the element's event handlers never outlive it.
/// </summary>
/// <typeparam name="T">The type of element the behavior attaches to.</typeparam>
public abstract class BehaviorBase<T> : DependencyObject where T : FrameworkElement
{
    private WeakReference<T> _associatedObject;
    private bool _isSetup;

    /// <summary>
    /// Attaches the behavior to <paramref name="associatedObject"/>; a behavior already attached is detached first.
    /// </summary>
    public void Attach(T associatedObject)
    {
        Detach();
        if (associatedObject == null)
        {
            return;
        }

        _associatedObject = new WeakReference<T>(associatedObject);
        associatedObject.Loaded += AssociatedObject_OnLoaded;
        associatedObject.Unloaded += AssociatedObject_OnUnloaded;
        Attached();
        if (associatedObject.IsLoaded)
        {
            Setup();
        }
    }

    /// <summary>
    /// Detaches the behavior from its element. Does nothing when it is not attached.
    /// </summary>
    public void Detach()
    {
        var associatedObject = GetAssociatedObject();
        if (associatedObject == null)
        {
            _associatedObject = null;
            return;
        }

        Cleanup();
        associatedObject.Loaded -= AssociatedObject_OnLoaded;
        associatedObject.Unloaded -= AssociatedObject_OnUnloaded;
        Detached();
        _associatedObject = null;
    }

    /// <summary>
    /// The element the behavior is attached to, or null when it is not attached or the element is gone.
    /// </summary>
    protected T GetAssociatedObject()
    {
        return _associatedObject != null && _associatedObject.TryGetTarget(out var associatedObject) ? associatedObject : null;
    }

    /// <summary>
    /// Adds the behavior's handlers to the loaded element.
    /// </summary>
    protected abstract void OnSetup();

    /// <summary>
    /// Removes the handlers that <see cref="OnSetup"/> added.
    /// </summary>
    protected abstract void OnCleanup();

    /// <summary>
    /// Called once the behavior is attached to its element.
    /// </summary>
    protected virtual void Attached()
    {
    }

    /// <summary>
    /// Called when the behavior is detached from its element.
    /// </summary>
    protected virtual void Detached()
    {
    }

    private void Setup()
    {
        if (_isSetup)
        {
            return;
        }

        _isSetup = true;
        OnSetup();
    }

    private void Cleanup()
    {
        if (!_isSetup)
        {
            return;
        }

        _isSetup = false;
        OnCleanup();
    }

    private void AssociatedObject_OnLoaded(object sender, RoutedEventArgs e) => Setup();

    private void AssociatedObject_OnUnloaded(object sender, RoutedEventArgs e) => Cleanup();
}
