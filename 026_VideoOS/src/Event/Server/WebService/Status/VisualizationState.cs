/*
 * Data contract that pairs a visualization string with its timestamp; status service methods
 * accept and return it, and GetVisualizationChanges returns a state only when its Timestamp is
 * later than the caller's.
 */
using System;
using System.Runtime.Serialization;

using VideoOS.Event.Server.Map;

namespace VideoOS.Event.Server.WebService.Status
{
	[DataContract(Name = "VisualizationState", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
	public class VisualizationState : IExtensibleDataObject
	{
		#region Private fields
		protected String _visualization;
		protected DateTime _timestamp;
		protected ExtensionDataObject _extensionData;
		#endregion

		#region Public Properties

		[DataMember]
		public virtual string Visualization { get { return _visualization; } set { _visualization = value; } }

		/// <summary>
		/// Clients pass this value back to GetVisualizationChanges as the point to wait past.
		/// </summary>
		[DataMember]
		public virtual DateTime Timestamp { get { return _timestamp; } set { _timestamp = value; } }

		public virtual ExtensionDataObject ExtensionData { get { return _extensionData; } set { _extensionData = value; } }
		#endregion

		#region Constructors

		public VisualizationState()
		{ }

		public VisualizationState(string visualization, DateTime timestamp)
		{
			Visualization = visualization;
			Timestamp = timestamp;
		}

		/// <summary>
		/// Copies Visualization and Timestamp but not ExtensionData; a null argument throws
		/// NullReferenceException.
		/// </summary>
		public VisualizationState(VisualizationState visualizationState)
		{
			Visualization = visualizationState.Visualization;
			Timestamp = visualizationState.Timestamp;
		}
		#endregion
	}
}
