/*
 * Ends the running process with the given exit code.
 */
namespace VideoOS.Common.EnvironmentServices
{
    public interface IEnvironmentService
    {
        void Exit(int exitCode);
    }
}
