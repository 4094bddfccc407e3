using NLog;
using NLog.Filters;

namespace VideoOS.Common.Logging
{
    public class MessageSuppressionByKeyWordFilter : ConditionBasedFilter
    {
        public MessageSuppressionByKeyWordFilter(string keyWord)
        {
            // The keyword is upper-cased and single quotes are doubled so it stays a valid quoted
            // literal in the NLog condition.
            Condition = "contains('${message}','" + keyWord.ToUpperInvariant().Replace("'", "''") + "')";
            // A match drops the event and skips any later filters.
            Action = FilterResult.IgnoreFinal;
        }

        protected override FilterResult Check(LogEventInfo logEvent)
        {
            // The messages do not log upper/lower cases anymore, so we need to make sure the 'text' is also not changed before comparing
            var le = new LogEventInfo(logEvent.Level, logEvent.LoggerName, logEvent.FormattedMessage.ToUpperInvariant());
            return base.Check(le);
        }
    }
}
