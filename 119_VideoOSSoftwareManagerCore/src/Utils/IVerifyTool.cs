/*
 * A contract that checks a file by name; IsTrusted returns no value.
 */
namespace VideoOS.SoftwareManager.Core.Utils
{
    public interface IVerifyTool
    {
        void IsTrusted(string fileName);
    }
}
