/*
 * Performs a lookup that takes an upgrade code and returns a string.
 */
namespace VideoOS.DataCollector.Service
{
    public interface INativeMethods
    {
        string EnumRelatedProducts(string upgradeCode);
    }
}
