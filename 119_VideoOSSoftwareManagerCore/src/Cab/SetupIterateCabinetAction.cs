/*
 * A uint-backed action code where Iterate is 0 and Extract is 1.
 */
namespace VideoOS.SoftwareManager.Core.Cab
{
    public enum SetupIterateCabinetAction : uint
    {
        Iterate = 0,
        Extract
    };
}
