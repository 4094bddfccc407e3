/*
 * Holds the most recently set SortBase in the mutable LastSort property.
 */
namespace VideoOS.Administration.WpfControls.Mvvm.Sort
{
    public class SortContext
    {
        public SortBase LastSort { get; set; }
    }
}
