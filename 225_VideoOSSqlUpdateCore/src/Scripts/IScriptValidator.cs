/*
 * Validates one SQL script and returns no result value.
 */
namespace VideoOS.SqlUpdate.Core.Scripts
{
    public interface IScriptValidator
    {
        void IsValidScript(SqlScript script);
    }
}
