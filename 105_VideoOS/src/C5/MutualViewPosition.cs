namespace C5
{
    /// <summary>
    /// A definition of the relative position of two collection views
    /// </summary>
    internal enum MutualViewPosition { Contains, ContainedIn, NonOverlapping, Overlapping }
}
