/*
 * Declares minimum, maximum and percentage settings and a method that returns a total limit for a
 * given camera count.
 */
namespace VideoOS.Common.Interfaces.Licensing
{
    public interface IReplacementLimit
    {
        int Minimum { get; set; }
        int Maximum { get; set; }
        int Percentage { get; set; }
        int CalculateTotalReplacementLimit(int totalCameraCount);
    }
}
