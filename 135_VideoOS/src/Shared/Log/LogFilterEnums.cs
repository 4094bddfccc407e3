/*
 * Lists the comparison operators, and the log entry fields they can be applied to, for building a
 * log filter.
 */
namespace VideoOS.Shared.Log
{
	public enum LogFilterCondition
	{
		Equal,
		GreaterThan,
		GreaterThanOrEqual,
		LessThan,
		LessThanOrEqual,
		NotEqual,
		Like
	}

	public enum LogFilterEntry
	{
		Level,
		SourceName,
		EventName,
		ServiceName,
		UserName,
		AuditId,
		Location,
		RuleName,
		AlertType
	}
}
