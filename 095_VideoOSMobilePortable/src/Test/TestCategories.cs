// ReSharper disable once CheckNamespace
namespace VideoOS.Mobile.Portable.Test
{
    /// <summary>
    /// String constants used as test category names: LongRunning and Fast.
    /// </summary>
    public static class TestCategories
    {
        public const string LongRunning = "LongRunning";
        public const string Fast = "Fast";
    }
}
