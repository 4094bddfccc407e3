using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Authentication;
using System.Security.Principal;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Security;
using VideoOS.Common.SharedTimeProfile;
using VideoOS.Management.Server.Log;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// A helper class to create login tokens - ManagementLogin and Login
    /// </summary>
    public static class ServerSecurityToken
    {
        internal static SecurityToken ManagementLogin(IGeminiRequestContext requestContext, string locationIpAddress)
        {
            if (requestContext == null)
                throw new ArgumentNullException("requestContext");

            // Any results that need to be returned needs to be handled outside the usage using statement, as Dispose is being called at the end of the using statement

            ISecurityManagerService securityManagerService = requestContext.GetSecurityManagerService();
            // Management login needs both CONNECT and GENERIC_READ; each failure is audited before
            // the exception so the attempt is logged.
            if (!securityManagerService.HasApplicationPermission(requestContext, "CONNECT"))
            {
                using (VmoLogManager logManager = new VmoLogManager(requestContext))
                {
                    logManager.LogEntryAuditLogger.AuditLoginUnsuccessfullyInsufficientRights(LogEntryAuditLogger.LoginFrom.Administration, requestContext.UserDomainAccountName, locationIpAddress);
                }
                throw new UnauthorizedAccessException(VmoResources.VMO61008);
            }

            if (!securityManagerService.HasApplicationPermission(requestContext, "GENERIC_READ"))
            {
                using (VmoLogManager logManager = new VmoLogManager(requestContext))
                {
                    logManager.LogEntryAuditLogger.AuditLoginUnsuccessfullyInsufficientRights(LogEntryAuditLogger.LoginFrom.Administration, requestContext.UserDomainAccountName, locationIpAddress);
                }
                throw new UnauthorizedAccessException(VmoResources.VMO61008);
            }

            // Non-administrators pass only when the differentiated administrator feature is
            // licensed.
            if (!IdentityCache.IsMember(requestContext, requestContext.AuthenticatedUserSid, SecurityManager.AdministratorRoleId.ToString()) &&
                !GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "DifferentiatedAdministratorSecurity"))
            {
                using (VmoLogManager logManager = new VmoLogManager(requestContext))
                {
                    logManager.LogEntryAuditLogger.AuditLoginUnsuccessfullyInsufficientRights(LogEntryAuditLogger.LoginFrom.Administration, requestContext.UserDomainAccountName, locationIpAddress);
                }
                throw new UnauthorizedAccessException(VmoResources.VMO61008);
            }

            // The timeout comes from the "ClientTokenTimoutMinutes" setting (spelled so),
            // defaulting to 240 minutes; a non-numeric value throws FormatException.
            int tokenTimeoutMinutes = Convert.ToInt32(Config.Instance.GetAppSetting("ClientTokenTimoutMinutes", "240"), CultureInfo.InvariantCulture);
            TimeSpan tokenTimeout = new TimeSpan(0, tokenTimeoutMinutes, 0);

            SecurityToken token;
            using (ISecurityTokenComponent securityTokenComponent = requestContext.CreateSecurityTokenComponent())
            {
                token = securityTokenComponent.AddToken(requestContext.AuthenticatedUserSid, tokenTimeout, true);
            }
            return token;
        }

        internal static SecurityToken Login(IGeminiRequestContext requestContext, string locationIpAddress, bool isRefreshToken)
        {
            if (requestContext == null)
                throw new ArgumentNullException("requestContext");

            // Any results that need to be returned needs to be handled outside the usage using statement, as Dispose is being called at the end of the using statement
            DateTime currentDateTime = DateTime.UtcNow;
            string[] timeProfiles = null;
            ISecurityManagerService securityManagerService = requestContext.GetSecurityManagerService();
            if (!securityManagerService.HasApplicationPermission(requestContext, "CONNECT"))
            {
                using (VmoLogManager logManager = new VmoLogManager(requestContext))
                {
                    logManager.LogEntryAuditLogger.AuditLoginUnsuccessfullyInsufficientRights(LogEntryAuditLogger.LoginFrom.HttpRequest, requestContext.UserDomainAccountName, locationIpAddress);
                }
                throw new UnauthorizedAccessException(VmoResources.VMO61008);
            }
            if (!securityManagerService.HasApplicationLoginPermission(requestContext, out currentDateTime, out timeProfiles))
            {
                // An empty profile list means plain lack of permission, and a non-empty one means
                // a time-based denial, which gets its own audit entry and exception type.
                if (timeProfiles.Length != 0) //Login was denied and the login policy reported one or more policy ids
                {
                    using (VmoLogManager logManager = new VmoLogManager(requestContext))
                    {
                        logManager.LogEntryAuditLogger.AuditLoginTimeBased(requestContext.UserDomainAccountName, locationIpAddress);
                    }
                    throw new TimeBasedUnauthorizedAccessException(VmoResources.VMO61008);
                }

                using (VmoLogManager logManager = new VmoLogManager(requestContext))
                {
                    logManager.LogEntryAuditLogger.AuditLoginUnsuccessfullyInsufficientRights(LogEntryAuditLogger.LoginFrom.HttpRequest, requestContext.UserDomainAccountName, locationIpAddress);
                }
                throw new UnauthorizedAccessException(VmoResources.VMO61008);
            }

            // This configured value is the upper bound; time profiles can only shorten it.
            int tokenTimeoutMinutes = Convert.ToInt32(Config.Instance.GetAppSetting("ClientTokenTimoutMinutes", "240"), CultureInfo.InvariantCulture);
            TimeSpan tokenTimeout = new TimeSpan(0, tokenTimeoutMinutes, 0);

            // Make the Log-in token timeout time limited by time profile
            if (timeProfiles != null)
            {
                // Profiles are looked up only when at least one id is non-null.
                if (timeProfiles.Any(f => f != null))
                {
                    TimeProfile[] serverTimeProfiles = null;

                    using (ITimeProfileComponent timeProfileComponent = requestContext.CreateTimeProfileComponent())
                    {
                        serverTimeProfiles = timeProfileComponent.QueryTimeProfilesByIds(timeProfiles);
                    }

                    if (serverTimeProfiles != null && serverTimeProfiles.Length > 0)
                    {
                        tokenTimeout = GetTokenTimeout(serverTimeProfiles, tokenTimeout, currentDateTime);
                    }
                }
            }

            //Some time profiles started immediately, but since they only last for a very short time, we don't want the user to get a token, and then be logged out immediately
            //So we deny the login, saying it was denied due to a policy
            if(tokenTimeout < new TimeSpan(0, 1, 0))
            {
                using (VmoLogManager logManager = new VmoLogManager(requestContext))
                {
                    logManager.LogEntryAuditLogger.AuditLoginTimeBased(requestContext.UserDomainAccountName, locationIpAddress);
                }
                throw new TimeBasedUnauthorizedAccessException(VmoResources.VMO61008);
            }

            SecurityToken token;
            using (ISecurityTokenComponent securityTokenComponent = requestContext.CreateSecurityTokenComponent())
            {
                token = securityTokenComponent.AddToken(requestContext.AuthenticatedUserSid, tokenTimeout, false);
            }
            // Flags tokens shortened by a time profile, e.g. 90 minutes against a 240 minute
            // setting.
            token.ExpireTimeLimited = tokenTimeout.TotalMinutes < tokenTimeoutMinutes;
            // Refresh logins are not audited as successful logins.
            if (!isRefreshToken)
            {
                using (VmoLogManager logManager = new VmoLogManager(requestContext))
                {
                    logManager.LogEntryAuditLogger.AuditLoginSuccessfully(LogEntryAuditLogger.LoginFrom.HttpRequest, requestContext.UserDomainAccountName, locationIpAddress);
                }
            }
            return token;
        }

        /// <summary>
        /// One chain of consecutive profile appointments: StartTime is the login time, EndTime the
        /// end of the last appointment, and the list's length is the chain's depth.
        /// </summary>
        private class TimeProfileList
        {
            public DateTime StartTime;
            public DateTime EndTime;
            public TimeSpan Timeout;
            public List<string> TestedTimeProfileList;

            public TimeProfileList(DateTime startTime, DateTime endTime, List<string> testedTimeProfileList)
            {
                StartTime = startTime;
                EndTime = endTime;
                TestedTimeProfileList = testedTimeProfileList;
                Timeout = EndTime - StartTime;
            }
        }


        /// <summary>
        /// Time profiles are assumed to be independent of order.
        /// 
        /// Logic:
        /// From the current time (the time of login), for each time profile that applies at that time and has an appointment duration,
        /// a pair (current time, end time) is added.
        /// Then, level by level, for each pair of the previous level, every time profile is evaluated at the pair's end time,
        /// and where it applies a new pair (pair start time, extended end time) is added.
        /// If no pairs were open in a round, or the server timeout has been reached, the processing stops.
        /// 
        /// If a profile of an unsupported type is included, the server timeout is returned.
        /// 
        /// The final result is the highest pair timeout, limited to the server timeout.
        /// </summary>
        private static TimeSpan GetTokenTimeout(TimeProfile[] timeProfiles, TimeSpan serverTokenTimeout, DateTime evaluationTime)
        {
            bool processingDone = false;
            List<TimeProfileList> TimeProfileLists = new List<TimeProfileList>();
            TimeProfileManager manager = new TimeProfileManager();
            TimeSpan maxTimeout = TimeSpan.Zero;

            // Any profile type other than Calendar aborts and returns the full server timeout.
            foreach (TimeProfile timeProfile in timeProfiles)
            {
                Guid id = new Guid(timeProfile.Id);
                // This version's time profiles are Calendar or Sunclock (no undefined/recurring type).
                VideoOS.Common.SharedTimeProfile.TimeProfileType type;
                if (timeProfile.Type == TimeProfileType.Calendar)
                {
                    type = VideoOS.Common.SharedTimeProfile.TimeProfileType.CalendarProfile;
                }
                else
                {
                    return serverTokenTimeout; //If some unsupported profile is mixed in with supported profiles, we can't do calculations based on profiles, so just return the server timeout time
                }

                manager.AddTimeProfile(id, timeProfile.DefinitionXml, type);

                if (manager.EvaluateTimeProfile(id, evaluationTime))
                {
                    TimeSpan appintmentDuration = manager.GetAppointmentDuration(id, evaluationTime, serverTokenTimeout);
                    if (appintmentDuration > TimeSpan.Zero) //we have a pair
                    {
                        //add the pair
                        List<string> timeProfiesTested = new List<string>();
                        timeProfiesTested.Add(timeProfile.Id);
                        var endTime = evaluationTime.Add(appintmentDuration);
                        TimeProfileList pair = new TimeProfileList(evaluationTime, endTime, timeProfiesTested);
                        TimeProfileLists.Add(pair);
                        if(maxTimeout < pair.Timeout)
                        {
                            maxTimeout = pair.Timeout;
                        }
                    }
                }
            }

            // Each round extends only the chains created in the previous round, found by list
            // length. Example: login 10:00, profile A runs to 10:30, then B from 10:30 lasts 45
            // minutes, giving a chain of 10:00–11:15 and a timeout of 75 minutes.
            int startSearchLevel = 1;
            while (!processingDone)
            {
                bool hasOpenPairs = false;
                List<TimeProfileList> newPartialPairsToAdd = new List<TimeProfileList>();
                foreach (var item in TimeProfileLists)
                {
                    if (item.TestedTimeProfileList.Count == startSearchLevel)
                    {
                        hasOpenPairs = true;

                        foreach (TimeProfile timeProfile in timeProfiles) //Try to add a new partial pair for each time profile
                        {
                            Guid id = new Guid(timeProfile.Id);
                            if (manager.EvaluateTimeProfile(id, item.EndTime))
                            {
                                TimeSpan appintmentDuration = manager.GetAppointmentDuration(id, item.EndTime, serverTokenTimeout);
                                if (appintmentDuration > TimeSpan.Zero) //we have a pair
                                {
                                    //add the pair
                                    List<string> timeProfiesTested = new List<string>();
                                    foreach (var it in item.TestedTimeProfileList)
                                    {
                                        timeProfiesTested.Add(it);
                                    }
                                    timeProfiesTested.Add(timeProfile.Id);

                                    var endTime = item.EndTime.Add(appintmentDuration);
                                    TimeProfileList pair = new TimeProfileList(item.StartTime, endTime, timeProfiesTested);
                                    newPartialPairsToAdd.Add(pair);
                                    if (maxTimeout < pair.Timeout)
                                    {
                                        maxTimeout = pair.Timeout;
                                    }
                                }
                            }
                        }
                    }
                }

                foreach (var newPair in newPartialPairsToAdd)
                {
                    TimeProfileLists.Add(newPair);
                }

                startSearchLevel++;
                if (!hasOpenPairs)
                {
                    processingDone = true;
                }

                // Stops once some chain reaches the server timeout, since the result is capped at
                // that value anyway.
                if (maxTimeout >= serverTokenTimeout) //No reason to continue spending time - the time profiles will end up with the server timeout value.
                {
                    processingDone = true;
                }
            }

            // Chains can end past the server timeout, so the result is capped; with no matching
            // profile it stays zero, which Login then refuses.
            if (maxTimeout > serverTokenTimeout)
            {
                maxTimeout = serverTokenTimeout;
            }

            return maxTimeout;
        }
    }
}
