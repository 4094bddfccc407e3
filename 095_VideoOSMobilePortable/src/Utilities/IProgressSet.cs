/*
 * Sets progress as a current index and a total count, both unsigned, and reads them back.
 */
namespace VideoOS.Mobile.Portable.Utilities {
    public interface IProgressSet {
        uint CurrentIndex { get; }
        uint TotalCount { get; }
        void SetProgressCurrentTotal(uint current, uint total);
    }
}
