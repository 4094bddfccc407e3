/*
 * Every SOAP operation here goes through one generic Call wrapper, and the public methods differ
 * only in the lambda each one passes to it. Call validates the token, records the caller's IP
 * address on the validated user and expands that user through the session-aware base class. It
 * then hands the resulting user array to the matching AlarmConfigurationCommand method and returns
 * that method's result unchanged. Only ConfigurationServiceFaultException is translated into a
 * typed SOAP fault; any other exception leaves the wrapper as it is. The one shared instance
 * serves concurrent calls and holds only readonly references set in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.ServiceModel;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Alarms.Domain.AlarmSettings;
using VideoOS.EventServer.Alarms.Domain.Configuration;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.Common.Infrastructure.Session;
using VideoOS.EventServer.Common.SoapApi;
using VideoOS.EventServer.WebService.Configuration;

namespace VideoOS.EventServer.Alarms.Configuration.SoapApi
{
    /// <summary>
    /// Serves <see cref="IAlarmConfigurationCommandToken"/>: each call runs the alarm
    /// configuration command for the token's user and the users of the caller's session; a token
    /// that does not validate, and every refusal of the command, is a configuration fault.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class AlarmConfigurationCommandToken : SessionAwareWebServiceCommandBaseFramework, IAlarmConfigurationCommandToken
    {
        /// <summary>
        /// Consulted on every call; a null user from Validate is treated as a rejected token.
        /// </summary>
        private readonly VmoTokenValidation _tokenValidation;
        private readonly AlarmConfigurationCommand _command;

        /// <summary>
        /// Both dependencies are checked here, so a missing one fails when the service is built
        /// rather than on its first request; sessionCacheManager is passed to the base unchecked.
        /// </summary>
        public AlarmConfigurationCommandToken(VmoTokenValidation tokenValidation, ISessionCacheManager sessionCacheManager, AlarmConfigurationCommand command)
            : base(sessionCacheManager, new LogWrapper(nameof(AlarmConfigurationCommandToken)))
        {
            _tokenValidation = tokenValidation ?? throw new ArgumentNullException(nameof(tokenValidation));
            _command = command ?? throw new ArgumentNullException(nameof(command));
        }

        /// <summary>
        /// Validation comes before the action, so the command never runs for a rejected token. The
        /// address is set before GetResultingUserIds, so it is already on the user when that user
        /// is expanded.
        /// </summary>
        private T Call<T>(string token, Func<IUser[], T> action)
        {
            try
            {
                var user = _tokenValidation.Validate(token);
                if (user == null)
                {
                    // Thrown inside the try so that the catch below turns it into the same fault
                    // shape as the command's own refusals.
                    throw new ConfigurationServiceFaultException("Invalid authentication", ConfigurationFaultType.InvalidAuthentication);
                }
                user.Location = GetIPAddress();
                return action(GetResultingUserIds(user));
            }
            catch (ConfigurationServiceFaultException e)
            {
                // The description and reason are carried into the fault detail, the description
                // also becomes the invariant-culture reason text, and the "Sender" code marks the
                // fault as the caller's side.
                var fault = new ConfigurationServiceFault(e.ErrorDescription, e.ErrorReason);
                throw new FaultException<ConfigurationServiceFault>(fault, new FaultReason(new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture)), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Adapts a void action to the generic wrapper by returning a dummy true, which is
        /// discarded, so void operations get the same validation and fault translation.
        /// </summary>
        private void Call(string token, Action<IUser[]> action) => Call(token, userIds => { action(userIds); return true; });

        /// <summary>
        /// Each operation below returns whatever the command returns, so a false or null here comes
        /// from the command, not from this class.
        /// </summary>
        public bool CreateAlarmDefinition(string token, AlarmDefinition alarmDefinition) => Call(token, userIds => _command.CreateAlarmDefinition(userIds, alarmDefinition));

        public bool UpdateAlarmDefinition(string token, AlarmDefinition alarmDefinition) => Call(token, userIds => _command.UpdateAlarmDefinition(userIds, alarmDefinition));

        public bool DeleteAlarmDefinition(string token, Guid alarmDefinitionId) => Call(token, userIds => _command.DeleteAlarmDefinition(userIds, alarmDefinitionId));

        public AlarmDefinition GetAlarmDefinition(string token, Guid alarmDefinitionId) => Call(token, userIds => _command.GetAlarmDefinition(userIds, alarmDefinitionId));

        public AlarmDefinition[] GetAlarmDefinitions(string token) => Call(token, userIds => _command.GetAlarmDefinitions(userIds));

        public GeneralSettings GetGeneralSettings(string token) => Call(token, userIds => _command.GetGeneralSettings(userIds));

        public bool SetGeneralSettings(string token, GeneralSettings generalSettings) => Call(token, userIds => _command.SetGeneralSettings(userIds, generalSettings));

        public bool ResetGeneralSettings(string token) => Call(token, userIds => _command.ResetGeneralSettings(userIds));

        public DisableAlarmItem[] GetDisableAlarmItems(string token, string languageId) => Call(token, userIds => _command.GetDisableAlarmItems(userIds, languageId));

        /// <summary>
        /// Operations without a result use the Action overload, so they still fault on a bad token.
        /// </summary>
        public void AddDisableAlarmItems(string token, DisableAlarmItem[] disableAlarmsItems) => Call(token, userIds => _command.AddDisableAlarmItems(userIds, disableAlarmsItems));

        public void ModifyDisableAlarmItem(string token, DisableAlarmItem disableAlarmsItem) => Call(token, userIds => _command.ModifyDisableAlarmItem(userIds, disableAlarmsItem));

        public void DeleteDisableAlarmItem(string token, Guid sourceId, Guid disableAlarmsItemId) => Call(token, userIds => _command.DeleteDisableAlarmItem(userIds, sourceId, disableAlarmsItemId));

        public SuppressStatusItem[] GetSuppressStatusItems(string token) => Call(token, userIds => _command.GetSuppressStatusItems(userIds));

        public void AddSuppressStatusItems(string token, SuppressStatusItem[] suppressStatusItems) => Call(token, userIds => _command.AddSuppressStatusItems(userIds, suppressStatusItems));

        public void ModifySuppressStatusItem(string token, SuppressStatusItem suppressStatusItem) => Call(token, userIds => _command.ModifySuppressStatusItem(userIds, suppressStatusItem));

        public void DeleteSuppressStatusItem(string token, Guid sourceId, Guid suppressStatusItemId) => Call(token, userIds => _command.DeleteSuppressStatusItem(userIds, sourceId, suppressStatusItemId));

        public AlarmDataSettings GetAlarmDataSettings(string token) => Call(token, userIds => _command.GetAlarmDataSettings(userIds));

        public KeyValuePair<string, string>[] GetActiveProperties(string token, string key) => Call(token, userIds => _command.GetActiveProperties(userIds, key));

        public void SetAlarmDataSettings(string token, AlarmDataSettings alarmDataSettings) => Call(token, userIds => _command.SetAlarmDataSettings(userIds, alarmDataSettings));
    }
}
