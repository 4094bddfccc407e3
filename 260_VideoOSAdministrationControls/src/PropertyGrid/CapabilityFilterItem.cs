using System;

using VideoOS.Common.Integration.Definition;

namespace VideoOS.Administration.Controls.PropertyGrid
{
	/// <summary>
	/// Summary description for CapabilityFilterItem.
	/// </summary>
	public class CapabilityFilterItem
	{
		/// <summary>
		/// Nothing is validated here. The constructor and setters store Guid.Empty or a null
		/// definition as given, and both stay changeable after construction.
		/// </summary>
		private Guid referenceId;
		private CapabilityDefinition definition;

		// reserved referenceIds
		/// <summary>
		/// The referenceId used to identify that this property is a device type, used in IntegrationApi.
		/// </summary>
		public static readonly Guid DeviceTypeId = new Guid("8F884B8A-A489-448C-95CA-33742BB515DA");
		/// <summary>
		/// The referenceId used to identify that this property is a hardware type, used in IntegrationApi.
		/// </summary>
		public static readonly Guid HardwareTypeId = new Guid("3877FB2B-320F-41FB-AFCB-D0399DF9CB62");
		/// <summary>
		/// The referenceId used to identify that this property is a event type, used in IntegrationApi.
		/// </summary>
		public static readonly Guid EventTypeId = new Guid("4DC7BB49-C9C7-4E3C-B78F-257DD267CAD4");

		public Guid ReferenceId
		{
			get { return referenceId; }
			set { referenceId = value; }
		}

		public CapabilityDefinition CapabilityDefinition
		{
			get { return definition; }
			set { definition = value; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CapabilityFilterItem"/> class.
		/// </summary>
		/// <param name="referenceId">The reference to integration parser, for details in integration structure.</param>
		/// <param name="capabilityDefinition">The capability definition.</param>
		public CapabilityFilterItem(Guid referenceId, CapabilityDefinition capabilityDefinition)
		{
			this.referenceId = referenceId;
			this.definition = capabilityDefinition;
		}
	}
}
