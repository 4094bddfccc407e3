/*
 * A named rule identified by an integer that is matched against config-type lists and tile event
 * sources.
 */
namespace VideoOS.UI.Common.WPF.Dashboard
{
    public interface IPerformanceStateRule
    {
        string Name { get; }
        int Id { get; }
    }
}
