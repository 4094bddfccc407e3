/*
 * Builds relative route strings under api/recorders/{service id}/ for recorder, command,
 * configuration, task, response and registration endpoints. The static variants take the id from
 * the running Recorder instance. The instance variants use the service id given at construction.
 * Invariant culture keeps numbers such as task ids free of locale-specific formatting.
 */
using System.Globalization;

namespace VideoOS.Recorder
{
    internal sealed class RouteHelper
    {
        private string _serviceId;

        public RouteHelper(string serviceId)
        {
            _serviceId = serviceId;
        }

        /// <summary>
        /// Depends on Recorder.Instance being available, unlike the instance methods that use the
        /// stored id.
        /// </summary>
        public static string ConstructRecorderRouteStatic(string command)
        {
            return string.Format(CultureInfo.InvariantCulture, @"api/recorders/{0}/{1}", Recorder.Instance.ServiceId.ToString(), command);
        }

        public string ConstructRecorderRoute(string command)
        {
            return string.Format(CultureInfo.InvariantCulture, @"api/recorders/{0}/{1}", _serviceId, command);
        }

        public static string ConstructRecorderCommandsRoute(string command)
        {
            return string.Format(CultureInfo.InvariantCulture, @"api/recorders/{0}/commands/{1}", Recorder.Instance.ServiceId.ToString(), command);
        }
        public string ConstructRecorderConfigurationRoute(string command)
        {
            return string.Format(CultureInfo.InvariantCulture, @"api/recorders/{0}/configuration/{1}", _serviceId, command);
        }

        /// <summary>
        /// Example: task 42 with command "status" yields api/recorders/{id}/tasks/42/status.
        /// </summary>
        public static string ConstructTaskRouteStatic(long taskId, string command)
        {
            return string.Format(CultureInfo.InvariantCulture, @"api/recorders/{0}/tasks/{1}/{2}", Recorder.Instance.ServiceId.ToString(), taskId, command);
        }

        public string ConstructTaskRoute(long taskId, string command)
        {
            return string.Format(CultureInfo.InvariantCulture, @"api/recorders/{0}/tasks/{1}/{2}", _serviceId, taskId, command);
        }

        public static string ConstructRecorderResponseRoute(string response)
        {
            return string.Format(CultureInfo.InvariantCulture, @"api/recorders/{0}/responses/{1}", Recorder.Instance.ServiceId.ToString(), response);
        }

        public string ConstructRecorderRegistrationRoute(string command)
        {
            return string.Format(CultureInfo.InvariantCulture, @"api/recorders/{0}/registration/{1}", _serviceId, command);
        }

        /// <summary>
        /// Fixed path with no command segment, unlike the other registration route.
        /// </summary>
        public string ConstructRecorderVerificationRoute()
        {
            return string.Format(CultureInfo.InvariantCulture, @"api/recorders/{0}/registration/validatepublicaddress", _serviceId);
        }
    }
}
