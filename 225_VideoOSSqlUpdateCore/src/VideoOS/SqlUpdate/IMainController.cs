/*
 * Internal entry point with a single Execute that returns a bool.
 */
namespace VideoOS.SqlUpdate
{
    internal interface IMainController
    {
        bool Execute();
    }
}
