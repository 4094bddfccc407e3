/*
 * Carries a settable array of item identifier strings, as a plain data holder with no logic.
 */
namespace VideoOS.Event.Server.DRARIVEL.PlugIn
{
    public class ItemIdsWrapper
    {
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "In line with existing style")]
        public string[] ItemIds { get; set; }
    }
}
