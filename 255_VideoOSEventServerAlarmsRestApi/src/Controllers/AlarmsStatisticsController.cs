/*
 * Serves GET /alarmStatistics, returning alarm counts grouped by state level for the users the
 * caller may see. The shared IRestApiAuthorization helper works out those users and the caller's
 * rights, and its results go unchanged to IAlarmStatisticsRepository.GetStatistics. The by-state
 * section is built only when the query's Include asks for byState. GetAlarmStatisticsByState then
 * folds the raw statistics by level, summing the entries that share a level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using VideoOS.EventServer.Alarms.Domain;
using VideoOS.EventServer.Alarms.Domain.Repository;
using VideoOS.EventServer.Alarms.RestApi.Dto.AlarmStatistics;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Common.RestApi.Services;
using NSwag.Annotations;
using VideoOS.Common.UserAuthentication;

namespace VideoOS.EventServer.Alarms.RestApi.Controllers
{
    /// <summary>
    /// Provides API access to retrieve alarms statistics.
    /// </summary>
    [Route("/alarmStatistics")]
    [OpenApiTag("Alarm Statistics")]
    [ApiController]
    [Authorize(AuthenticationSchemes = "Bearer")]
    public class AlarmsStatisticsController : ControllerBase
    {
        private readonly IAlarmStatisticsRepository _alarmStatisticsRepository;
        private readonly IUserAuthorization _userAuthorization;
        private readonly IUserIdTransformer _userIdTransformer;
        private readonly IRestApiAuthorization _restApiAuthorizationHelper;

        /// <summary>
        /// AlarmsStatisticsController constructor
        /// </summary>
        /// <param name="alarmStatisticsRepository"></param>
        /// <param name="userAuthorization"></param>
        /// <param name="userIdTransformer"></param>
        /// <param name="restApiAuthorizationHelper"></param>
        public AlarmsStatisticsController(IAlarmStatisticsRepository alarmStatisticsRepository, IUserAuthorization userAuthorization,
                                IUserIdTransformer userIdTransformer, IRestApiAuthorization restApiAuthorizationHelper)
        {
            _alarmStatisticsRepository = alarmStatisticsRepository;
            _userAuthorization = userAuthorization;
            _userIdTransformer = userIdTransformer;
            _restApiAuthorizationHelper = restApiAuthorizationHelper;
        }

        /// <summary>
        /// Get alarms statistics.
        /// </summary>
        /// <returns></returns>
        [HttpGet("", Name = "GetAlarmStatistics")]
        [ProducesResponseType(typeof(GetAlarmStatisticsResponse), (int)System.Net.HttpStatusCode.OK)]
        [ProducesResponseType((int)System.Net.HttpStatusCode.Unauthorized)]
        [ProducesResponseType((int)System.Net.HttpStatusCode.Forbidden)]
        [ProducesResponseType((int)System.Net.HttpStatusCode.BadRequest)]
        public async Task<ActionResult<GetAlarmStatisticsResponse>> GetAlarmStatisticsAsync(
            [FromQuery] GetAlarmStatisticsQuery query)
        {
            // ResolveUsers yields a four-part tuple whose third element is discarded; the other
            // three are passed to GetStatistics in a different order from the deconstruction, so
            // the argument positions must be kept in step with the repository signature.
            var (isBasicUser, requestedUsersHasViewAllRight, _, usersToFetch) = 
                await _restApiAuthorizationHelper.ResolveUsers();

            var alarmStatistics = _alarmStatisticsRepository.GetStatistics(usersToFetch, requestedUsersHasViewAllRight, isBasicUser);

            // Include is tested with Contains; a null Include, or one without byState, leaves
            // ByState null, so the section is absent rather than an empty array.
            var alarmStatisticsResponse = new GetAlarmStatisticsResponse
            {
                Data = new AlarmStatistics
                {
                    ByState = query.Include?.Contains("byState") == true ? GetAlarmStatisticsByState(alarmStatistics) : null,
                }
            };

            return alarmStatisticsResponse;
        }

        /// <summary>
        /// Keeps only AlarmCountByState entries and sums Value per Number. For example, entries
        /// (level 1, 4), (level 1, 2) and (level 3, 5) give level 1 a count of 6 and level 3 a
        /// count of 5.
        /// </summary>
        private static AlarmStatisticByState[] GetAlarmStatisticsByState(IEnumerable<Statistic> statistics)
        {
            var countByStateLevel = new Dictionary<int, int>();
            foreach (var stateStatistic in statistics.Where(x => x.Type == StatisticType.AlarmCountByState))
            {
                var stateLevel = stateStatistic.Number;
                var count = stateStatistic.Value;

                // A level seen for the first time is seeded with 0, so the addition below always
                // has an existing key to add to.
                if (!countByStateLevel.ContainsKey(stateLevel))
                {
                    countByStateLevel[stateLevel] = 0;
                }

                countByStateLevel[stateLevel] += count;
            }

            // The output order follows the dictionary's key enumeration, which is not a documented
            // sort, so clients should not rely on the levels arriving in order.
            return countByStateLevel.Keys.Select(level => new AlarmStatisticByState
                { Count = countByStateLevel[level], Level = level }).ToArray();
        }
    }
}
