/*
 * Applies a retention configuration and deletes expired events up to a truncate percentage limit.
 * Both calls return a success flag.
 */
using VideoOS.EventServer.Common.Domain.Config;
using VideoOS.EventServer.Events.Domain.Retention;

namespace VideoOS.EventServer.Events.Domain.Repository
{
    public interface IEventRetentionRepository
    {
        bool UpdateRetention(IEventRetentionConfig eventRetentionConfig, IConfigFilterManager configFilterManager);

        bool DeleteExpired(int truncatePercentageLimit);
    }
}
