namespace VideoOS.UI.Common.WPF.Utils.RecyclingFactory
{
    /// <summary>
    /// Hands out items, reusing those that were given back instead of creating new ones.
    /// </summary>
    public interface IRecyclingFactory<out T> where T : class, IRecyclableItem
    {
        T Create();
    }
}
