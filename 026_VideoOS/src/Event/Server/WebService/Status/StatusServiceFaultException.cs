/*
 * Defines the faults the status service raises and maps them onto map-service faults. Service
 * methods throw StatusServiceFaultException with a description and a StatusFaultType. Their catch
 * blocks pass ErrorReason through ConvertFromStatusToMapFaultType.Convert and wrap the result in a
 * MapServiceFault sent as a FaultException. StatusServiceFault is a serializable data contract
 * that holds the same description and reason pair.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Event.Server.WebService.Status
{
	#region Status Fault Classes

	[DataContract(Name="StatusServiceFault", Namespace="http://videoos.net/2/MapServerStatusCommand")]
	public class StatusServiceFault : IExtensibleDataObject 
	{
		private string	_errorDescription;
		private StatusFaultType _faultType;
		/// <summary>
		/// Holds any members received during deserialization that this contract does not declare,
		/// so they survive being serialized again.
		/// </summary>
		protected ExtensionDataObject _extensionData;

		[DataMember]
		public string ErrorDescription
		{
			get {return _errorDescription;}
			set {_errorDescription = value;}
		}

		[DataMember]
		public StatusFaultType ErrorReason
		{
			get {return _faultType;}
			set {_faultType = value;}
		}

		public virtual ExtensionDataObject ExtensionData
		{
			get { return _extensionData; }
			set {_extensionData = value;}
		}

		public StatusServiceFault (string errorDescription, StatusFaultType errorReason)
		{
			_errorDescription = errorDescription;
			_faultType = errorReason;
		}
	}

	public class StatusServiceFaultException : Exception
	{
		private string	_errorDescription;
		private StatusFaultType _faultType;

		public string ErrorDescription
		{
			get {return _errorDescription;}
			set {_errorDescription = value;}
		}

		public StatusFaultType ErrorReason
		{
			get {return _faultType;}
			set {_faultType = value;}
		}

		/// <summary>
		/// Message is set from the description only here, so later assigning ErrorDescription does
		/// not change Message.
		/// </summary>
		public StatusServiceFaultException (string errorDescription, StatusFaultType errorReason) : base(errorDescription)
		{
			_errorDescription = errorDescription;
			_faultType = errorReason;
		}
	}
	#endregion
	#region Conversion Classes

	public static class ConvertFromStatusToMapFaultType
	{
		public static Map.MapFaultType Convert (Status.StatusFaultType statusFaultType)
		{
			switch (statusFaultType)
			{
				case Status.StatusFaultType.EndpointNotFound:
					return Map.MapFaultType.EndpointNotFound;
				case Status.StatusFaultType.InvalidToken:
					return Map.MapFaultType.InvalidToken;
				case Status.StatusFaultType.InvalidAuthentication:
					return Map.MapFaultType.InvalidAuthentication;
				case Status.StatusFaultType.InvalidTimeout:
					return Map.MapFaultType.InvalidTimeout;
				case Status.StatusFaultType.InvalidVisualizationState:
					return Map.MapFaultType.InvalidVisualizationState;
				case Status.StatusFaultType.InvalidID:
					return Map.MapFaultType.InvalidID;
				case Status.StatusFaultType.MarkedForDeletion:
					return Map.MapFaultType.MarkedForDeletion;
			}
			// Any value without a case above, including enum members added later, becomes Unknown
			// rather than throwing.
			return Map.MapFaultType.Unknown;
		}
	}
	#endregion
}
