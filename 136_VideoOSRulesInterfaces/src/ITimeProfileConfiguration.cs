using VideoOS.Common.SharedTimeProfile;

namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    /// The time profiles of the rule engine (<see cref="IRuleEngine.TimeProfileConfiguration"/>),
    /// which the security checks evaluate permissions against.
    /// </summary>
    public interface ITimeProfileConfiguration : ITimeProfileEvaluation
    {
    }
}
