/*
 * WCF client proxy for the token-based alarm configuration service contract. Each operation
 * forwards its arguments unchanged to the channel created by ClientBase and returns the channel's
 * result. The token always goes first, and this side performs no checks or caching. The
 * constructors differ only in how the endpoint is found: default configuration, a named endpoint
 * configuration, an overriding address, or an explicit binding and address.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using VideoOS.EventServer.Alarms.Configuration.SoapApi;
using VideoOS.EventServer.Alarms.Domain.AlarmSettings;
using VideoOS.EventServer.Alarms.Domain.Configuration;
using VideoOS.EventServer.Common.Domain.Items;
namespace VideoOS.EventServer.WebService.Configuration
{
	/// <summary>
	/// DebuggerStepThrough makes the debugger step over these one-line forwarding members instead
	/// of into them.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough()]
	public class AlarmConfigurationCommandTokenClient : ClientBase<IAlarmConfigurationCommandToken>, IAlarmConfigurationCommandToken
	{
		
		/// <summary>
		/// With no arguments, ClientBase looks up the endpoint for this contract in the application
		/// configuration.
		/// </summary>
		public AlarmConfigurationCommandTokenClient()
		{
		}
		
		public AlarmConfigurationCommandTokenClient(string endpointConfigurationName) : 
				base(endpointConfigurationName)
		{
		}
		
		/// <summary>
		/// The string address overrides the address in the named endpoint configuration, while the
		/// rest of that configuration is kept.
		/// </summary>
		public AlarmConfigurationCommandTokenClient(string endpointConfigurationName, string remoteAddress) : 
				base(endpointConfigurationName, remoteAddress)
		{
		}
		
		public AlarmConfigurationCommandTokenClient(string endpointConfigurationName, EndpointAddress remoteAddress) : 
				base(endpointConfigurationName, remoteAddress)
		{
		}
		
		/// <summary>
		/// Binding and address are given in code, so no configuration file entry is needed.
		/// </summary>
		public AlarmConfigurationCommandTokenClient(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) : 
				base(binding, remoteAddress)
		{
		}
		
		/// <summary>
		/// Reading base.Channel creates and opens the underlying channel on first use. A service
		/// fault or communication error surfaces here as an exception.
		/// </summary>
		public bool CreateAlarmDefinition(string token, AlarmDefinition alarmDefinition)
		{
			return base.Channel.CreateAlarmDefinition(token, alarmDefinition);
		}
		
		public bool UpdateAlarmDefinition(string token, AlarmDefinition alarmDefinition)
		{
			return base.Channel.UpdateAlarmDefinition(token, alarmDefinition);
		}
		
		public bool DeleteAlarmDefinition(string token, Guid alarmDefinitionId)
		{
			return base.Channel.DeleteAlarmDefinition(token, alarmDefinitionId);
		}
		
		public AlarmDefinition GetAlarmDefinition(string token, Guid alarmDefinitionId)
		{
			return base.Channel.GetAlarmDefinition(token, alarmDefinitionId);
		}
		
		public AlarmDefinition[] GetAlarmDefinitions(string token)
		{
			return base.Channel.GetAlarmDefinitions(token);
		}
		
		public GeneralSettings GetGeneralSettings(string token)
		{
			return base.Channel.GetGeneralSettings(token);
		}
		
		public bool SetGeneralSettings(string token, GeneralSettings generalSettings)
		{
			return base.Channel.SetGeneralSettings(token, generalSettings);
		}
		
		public bool ResetGeneralSettings(string token)
		{
			return base.Channel.ResetGeneralSettings(token);
		}
		
		public DisableAlarmItem[] GetDisableAlarmItems(string token, string languageId)
		{
			return base.Channel.GetDisableAlarmItems(token, languageId);
		}
		
		public void AddDisableAlarmItems(string token, DisableAlarmItem[] disableAlarmsItems)
		{
			base.Channel.AddDisableAlarmItems(token, disableAlarmsItems);
		}
		
		public void ModifyDisableAlarmItem(string token, DisableAlarmItem disableAlarmsItem)
		{
			base.Channel.ModifyDisableAlarmItem(token, disableAlarmsItem);
		}
		
		/// <summary>
		/// Both the source id and the item id are sent, so the service receives the pair that
		/// identifies the item to delete.
		/// </summary>
		public void DeleteDisableAlarmItem(string token, Guid sourceId, Guid disableAlarmsItemId)
		{
			base.Channel.DeleteDisableAlarmItem(token, sourceId, disableAlarmsItemId);
		}
		
		public SuppressStatusItem[] GetSuppressStatusItems(string token)
		{
			return base.Channel.GetSuppressStatusItems(token);
		}
		
		public void AddSuppressStatusItems(string token, SuppressStatusItem[] suppressStatusItems)
		{
			base.Channel.AddSuppressStatusItems(token, suppressStatusItems);
		}
		
		public void ModifySuppressStatusItem(string token, SuppressStatusItem suppressStatusItem)
		{
			base.Channel.ModifySuppressStatusItem(token, suppressStatusItem);
		}
		
		public void DeleteSuppressStatusItem(string token, Guid sourceId, Guid suppressStatusItemId)
		{
			base.Channel.DeleteSuppressStatusItem(token, sourceId, suppressStatusItemId);
		}
		
		public AlarmDataSettings GetAlarmDataSettings(string token)
		{
			return base.Channel.GetAlarmDataSettings(token);
		}
		
		/// <summary>
		/// Returns the key-value pairs for the given key as an array, exactly as deserialized from
		/// the service reply.
		/// </summary>
		public System.Collections.Generic.KeyValuePair<string, string>[] GetActiveProperties(
					string token, 
					string key)
		{
			return base.Channel.GetActiveProperties(token, key);
		}
		
		/// <summary>
		/// Unlike the Create, Update and Set methods that return bool, this one passes no success
		/// flag back to the caller.
		/// </summary>
		public void SetAlarmDataSettings(string token, AlarmDataSettings alarmDataSettings)
		{
			base.Channel.SetAlarmDataSettings(token, alarmDataSettings);
		}
	}
}
