namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// The size of a <see cref="CheckBoxBase"/>, for its style to follow.
    /// </summary>
    public enum CheckBoxSize
    {
        Regular
    }
}
