namespace C5
{
    /// <summary>
    /// An action with one argument.
    /// </summary>
    public delegate void Act<A1>(A1 x1);

    /// <summary>
    /// An action with two arguments.
    /// </summary>
    public delegate void Act<A1, A2>(A1 x1, A2 x2);

    /// <summary>
    /// An action with three arguments.
    /// </summary>
    public delegate void Act<A1, A2, A3>(A1 x1, A2 x2, A3 x3);

    /// <summary>
    /// An action with four arguments.
    /// </summary>
    public delegate void Act<A1, A2, A3, A4>(A1 x1, A2 x2, A3 x3, A4 x4);

    /// <summary>
    /// A function without arguments.
    /// </summary>
    public delegate R Fun<R>();

    /// <summary>
    /// A function with one argument.
    /// </summary>
    public delegate R Fun<A1, R>(A1 x1);

    /// <summary>
    /// A function with two arguments.
    /// </summary>
    public delegate R Fun<A1, A2, R>(A1 x1, A2 x2);

    /// <summary>
    /// A function with three arguments.
    /// </summary>
    public delegate R Fun<A1, A2, A3, R>(A1 x1, A2 x2, A3 x3);

    /// <summary>
    /// A function with four arguments.
    /// </summary>
    public delegate R Fun<A1, A2, A3, A4, R>(A1 x1, A2 x2, A3 x3, A4 x4);

    /// <summary>
    /// Handler for a collection changed event.
    /// </summary>
    public delegate void CollectionChangedHandler<T>(object sender);

    /// <summary>
    /// Handler for a collection cleared event.
    /// </summary>
    public delegate void CollectionClearedHandler<T>(object sender, ClearedEventArgs eventArgs);

    /// <summary>
    /// Handler for an item inserted event.
    /// </summary>
    public delegate void ItemInsertedHandler<T>(object sender, ItemAtEventArgs<T> eventArgs);

    /// <summary>
    /// Handler for an item removed at event.
    /// </summary>
    public delegate void ItemRemovedAtHandler<T>(object sender, ItemAtEventArgs<T> eventArgs);

    /// <summary>
    /// Handler for an items added event.
    /// </summary>
    public delegate void ItemsAddedHandler<T>(object sender, ItemCountEventArgs<T> eventArgs);

    /// <summary>
    /// Handler for an items removed event.
    /// </summary>
    public delegate void ItemsRemovedHandler<T>(object sender, ItemCountEventArgs<T> eventArgs);
}
