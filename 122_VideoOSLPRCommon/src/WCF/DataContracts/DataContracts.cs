/*
 * Declares the WCF data contracts that carry request arguments (the Params classes) and replies
 * (the Resp classes) for a license plate recognition command service, plus a small Point type.
 * They hold no logic, only auto-properties; a property reaches the wire only if it is marked
 * DataMember. Each class implements IExtensibleDataObject, so elements that a peer sends but this
 * class does not declare are kept and written back out. Some messages have no data members and act
 * as empty requests or acknowledgements. Several array properties start empty when the object is
 * built in code, but not when it is deserialized.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;

namespace VideoOS.LPR.Common.WCF.DataContracts
{
	/// <summary>
	/// Request for recognizing plates in one still image: the raw image bytes, the server it
	/// belongs to, country codes, and two optional groups of tuning values that are serialized
	/// inline as nested contracts. Every contract in this file uses the same namespace and no
	/// explicit Name, so renaming a class or property changes its wire name and breaks peers that
	/// still use the old one.
	/// </summary>
	[DataContract(Namespace = "http://lprservice.example/2/LPRCommand")]
	public class AnalyzeJpegParams : IExtensibleDataObject
	{
		/// <summary>
		/// Nothing here checks that the bytes form a JPEG or limits their size. A null array and an
		/// empty array serialize differently.
		/// </summary>
		[DataMember]
		public byte[] JpegBytes { get; set; }

		[DataMember]
		public Guid ManagementServerId { get; set; }
		
		/// <summary>
		/// Declared as an interface, so the serializer, not this class, picks the concrete
		/// collection it builds on receipt.
		/// </summary>
		[DataMember]
		public IList<string> SelectedCountryCodes { get; set; }

		[DataMember]
		public RecognitionSettings RecognitionSettings { get; set; }

		[DataMember]
		public StoppingCriterion StoppingCriterion { get; set; }

		/// <summary>
		/// Not a DataMember: the serializer fills it with unrecognized elements on read and emits
		/// them again on write, so a round trip through an older contract keeps a newer peer's
		/// fields. The same property on every class below works the same way.
		/// </summary>
		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
	}

	/// <summary>
	/// Uploads a batch of snapshots for one device. StartIndex places the batch within the device's
	/// snapshot sequence, so large sets can be sent in several calls.
	/// </summary>
	[DataContract(Namespace = "http://lprservice.example/2/LPRCommand")]
	public class SetSnapshotsParams : IExtensibleDataObject
	{
		[DataMember]
		public Guid ManagementServerId { get; set; }

		[DataMember]
		public Guid LprDeviceId { get; set; }

		[DataMember]
		public SnapshotData[] Snapshots { get; set; }

		/// <summary>
		/// No range is enforced here. Negative or out-of-range values are passed on unchanged to
		/// whatever handles the request.
		/// </summary>
		[DataMember]
		public int StartIndex { get; set; }

		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract(Namespace = "http://lprservice.example/2/LPRCommand")]
	public class DeleteSnapshotsParams : IExtensibleDataObject
	{
		[DataMember]
		public Guid ManagementServerId { get; set; }

		[DataMember]
		public Guid LprDeviceId { get; set; }

		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
	}

	/// <summary>
	/// Reads snapshots as a window of Count items beginning at StartIndex. GetSnapshotsResp.More
	/// reports whether items remain beyond that window.
	/// </summary>
	[DataContract(Namespace = "http://lprservice.example/2/LPRCommand")]
	public class GetSnapshotsParams : IExtensibleDataObject
	{
		[DataMember]
		public Guid ManagementServerId { get; set; }

		[DataMember]
		public Guid LprDeviceId { get; set; }

		[DataMember]
		public int StartIndex { get; set; }

		[DataMember]
		public int Count { get; set; }

		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
	}

	/// <summary>
	/// Every member is nullable, so a field that is not set serializes as nil and a receiver can
	/// tell "not given" apart from 0 or false.
	/// </summary>
	[DataContract(Namespace = "http://lprservice.example/2/LPRCommand")]
	public class RecognitionSettings : IExtensibleDataObject
	{
		/// <summary>
		/// RectangleF and Size come from System.Drawing and travel as nested serialized structs.
		/// </summary>
		[DataMember]
		public RectangleF? Area { get; set; }

		/// <summary>
		/// The mask bytes and MaskSize are separate members. Nothing here ties the array length to
		/// the size's dimensions, so a sender must keep them consistent.
		/// </summary>
		[DataMember]
		public byte[] Mask { get; set; }

		[DataMember]
		public Size? MaskSize { get; set; }

		[DataMember]
		public int? Angle { get; set; }

		[DataMember]
		public bool? Flipped { get; set; }

		[DataMember]
		public bool? Inverted { get; set; }

		[DataMember]
		public float? MinHeight { get; set; }

		[DataMember]
		public float? MaxHeight { get; set; }

		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
	}

	/// <summary>
	/// Nullable for the same reason as RecognitionSettings: an unset limit stays distinguishable
	/// from zero.
	/// </summary>
	[DataContract(Namespace = "http://lprservice.example/2/LPRCommand")]
	public class StoppingCriterion : IExtensibleDataObject
	{
		[DataMember]
		public int? TimeLimit { get; set; }

		[DataMember]
		public int? MaxPlates { get; set; }

		/// <summary>
		/// RejectConfidence and MinConfidence are independent floats. No ordering or range between
		/// them is checked here.
		/// </summary>
		[DataMember]
		public float? RejectConfidence { get; set; }

		[DataMember]
		public float? MinConfidence { get; set; }

		[DataMember]
		public float? FrameRate { get; set; }

		[DataMember]
		public bool? Interlaced { get; set; }

		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract(Namespace = "http://lprservice.example/2/LPRCommand")]
	public class AddLicensePlateListParams : IExtensibleDataObject
	{
		[DataMember]
		public Guid Id { get; set; }

		[DataMember]
		public string Name { get; set; }

		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract(Namespace = "http://lprservice.example/2/LPRCommand")]
	public class DeleteLicensePlateListParams : IExtensibleDataObject
	{
		[DataMember]
		public Guid Id { get; set; }

		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract(Namespace = "http://lprservice.example/2/LPRCommand")]
	public class RenameLicensePlateListParams : IExtensibleDataObject
	{
		[DataMember]
		public Guid Id { get; set; }

		[DataMember]
		public string Name { get; set; }

		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
	}

	/// <summary>
	/// Unlike Rename, this carries property definitions and trigger events along with the name, all
	/// in one message.
	/// </summary>
	[DataContract(Namespace = "http://lprservice.example/2/LPRCommand")]
	public class ModifyLicensePlateListParams : IExtensibleDataObject
	{
		[DataMember]
		public Guid Id { get; set; }

		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public LicensePlatePropertyDefinition[] PropertyDefinitions { get; set; }

		/// <summary>
		/// FQID is a platform type and must stay serializable for this contract to work.
		/// </summary>
		[DataMember]
		public VideoOS.Platform.FQID[] TriggerEvents { get; set; }

		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract(Namespace = "http://lprservice.example/2/LPRCommand")]
	public class AddLicensePlatesParams : IExtensibleDataObject
	{
		[DataMember]
		public Guid ListId { get; set; }

		/// <summary>
		/// Still a DataMember, so it is serialized next to LicensePlateInfos. Obsolete only
		/// produces compiler warnings for C# callers and does not change the wire format.
		/// </summary>
		[DataMember]
		[Obsolete("Use LicensePlateInfos field instead")]
		public LicensePlate[] LicensePlates { get; set; }

		[DataMember]
		public LicensePlateInfo[] LicensePlateInfos { get; set; }

		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract(Namespace = "http://lprservice.example/2/LPRCommand")]
	public class DeleteLicensePlatesParams : IExtensibleDataObject
	{
		[DataMember]
		public Guid ListId { get; set; }

		/// <summary>
		/// Removal is expressed with the older LicensePlate type, not with LicensePlateInfo as in
		/// AddLicensePlatesParams.
		/// </summary>
		[DataMember]
		public LicensePlate[] LicensePlates { get; set; }

		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract(Namespace = "http://lprservice.example/2/LPRCommand")]
	public class ClearLicensePlatesParams : IExtensibleDataObject
	{
		[DataMember]
		public Guid ListId { get; set; }

		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
	}

	/// <summary>
	/// Has no data members and serializes as an empty element. It exists so the operation has a
	/// request type.
	/// </summary>
	[DataContract(Namespace = "http://lprservice.example/2/LPRCommand")]
	public class GetLicensePlateListsParams : IExtensibleDataObject
	{
		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract(Namespace = "http://lprservice.example/2/LPRCommand")]
	public class GetCountryModulesWithLicensePlateStylesParams : IExtensibleDataObject
	{
		/// <summary>
		/// The initializer runs only when the object is built in code. DataContractSerializer skips
		/// constructors and initializers, so a message that lacks this element deserializes with
		/// null.
		/// </summary>
		[DataMember]
		public string[] CountryModuleCodes { get; set; } = Array.Empty<string>();

		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract(Namespace = "http://lprservice.example/2/LPRCommand")]
	public class PatchCountryModulesLicensePlateStylesParams : IExtensibleDataObject
	{
		[DataMember]
		public CountryModuleWithLicensePlateStyles[] CountryModulesWithLicensePlateStyles { get; set; }

		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract(Namespace = "http://lprservice.example/2/LPRCommand")]
	public class GetLicensePlateStyleAliasParams : IExtensibleDataObject
	{
		[DataMember]
		public string[] LicensePlateStyleAliases { get; set; } = Array.Empty<string>();

		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract(Namespace = "http://lprservice.example/2/LPRCommand")]
	public class PatchLicensePlateStyleAliasParams : IExtensibleDataObject
	{
		/// <summary>
		/// Delete uses the same alias element type as Patch, so one alias value can be used in both
		/// calls.
		/// </summary>
		[DataMember]
		public LicensePlateStyleAlias[] LicensePlateStyleAliases { get; set; } = Array.Empty<LicensePlateStyleAlias>();

		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract(Namespace = "http://lprservice.example/2/LPRCommand")]
	public class DeleteLicensePlateStyleAliasParams : IExtensibleDataObject
	{
		[DataMember]
		public LicensePlateStyleAlias[] LicensePlateStyleAliases { get; set; } = Array.Empty<LicensePlateStyleAlias>();

		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract(Namespace = "http://lprservice.example/2/LPRCommand")]
	public class GetLicensePlatesParams : IExtensibleDataObject
	{
		[DataMember]
		public Guid ListId { get; set; }

		/// <summary>
		/// Paging by StartIndex and Count, the same scheme as GetSnapshotsParams.
		/// GetLicensePlateCountParams takes the same ListId and SearchFilter, so a caller can find
		/// the total before paging.
		/// </summary>
		[DataMember]
		public int StartIndex { get; set; }

		[DataMember]
		public int Count { get; set; }

		/// <summary>
		/// May be null. How an empty or null filter is read is left to the service.
		/// </summary>
		[DataMember]
		public string SearchFilter { get; set; }

		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract(Namespace = "http://lprservice.example/2/LPRCommand")]
	public class LookupLicensePlateInfosParams : IExtensibleDataObject
	{
		/// <summary>
		/// Lookups are grouped, and the response returns LicensePlateLookupResultGroup items, one
		/// kind of group for each side.
		/// </summary>
		[DataMember]
		public LicensePlateLookupGroup[] LicensePlateLookups { get; set; }

		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract(Namespace = "http://lprservice.example/2/LPRCommand")]
	public class GetLicensePlateCountParams : IExtensibleDataObject
	{
		[DataMember]
		public Guid ListId { get; set; }

		[DataMember]
		public string SearchFilter { get; set; }

		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
	}

	/// <summary>
	/// Event search by SearchId, filters and sort orders. SearchLicensePlateEventsResp carries a
	/// SearchId of the same type.
	/// </summary>
	[DataContract(Namespace = "http://lprservice.example/2/LPRCommand")]
	public class SearchLicensePlateEventsParams : IExtensibleDataObject
	{
		[DataMember]
		public Guid SearchId { get; set; }

		[DataMember]
		public SearchGroup SearchGroup { get; set; }

		[DataMember]
		public SearchOrders SearchOrders { get; set; }

		/// <summary>
		/// Paging here is by Page and PageSize, not StartIndex and Count, so values from the other
		/// requests cannot be copied over without converting.
		/// </summary>
		[DataMember]
		public int Page { get; set; }

		[DataMember]
		public int PageSize { get; set; }

		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract(Namespace = "http://lprservice.example/2/LPRCommand")]
	public class GetVideoSourcesParams : IExtensibleDataObject
	{
		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract(Namespace = "http://lprservice.example/2/LPRCommand")]
	public class GetAllCountryCodesParams : IExtensibleDataObject
	{
		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
	}

	/// <summary>
	/// Responses start here. Each one pairs by name with a request above, although some requests,
	/// such as a version query, take no Params type in this file.
	/// </summary>
	[DataContract(Namespace = "http://lprservice.example/2/LPRCommand")]
	public class GetVersionResp : IExtensibleDataObject
	{
		[DataMember]
		public string Version { get; set; }

		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract(Namespace = "http://lprservice.example/2/LPRCommand")]
	public class GetStatusResp : IExtensibleDataObject
	{
		/// <summary>
		/// Sets an empty array so a status built in code never has a null VideoSourceStatuses. A
		/// deserialized one can still be null if the sender omitted the element.
		/// </summary>
		public GetStatusResp()
		{
			VideoSourceStatuses = Array.Empty<VideoSourceStatus>();
		}

		[DataMember]
		public ServiceErrors Errors { get; set; }

		[DataMember]
		public ServiceStatus Status { get; set; }

		[DataMember]
		public VideoSourceStatus[] VideoSourceStatuses { get; set; }

		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract(Namespace = "http://lprservice.example/2/LPRCommand")]
	public class GetIntradaCountryModulesResp : IExtensibleDataObject
	{
		/// <summary>
		/// Same pattern as GetStatusResp: empty, not null, when constructed locally.
		/// </summary>
		public GetIntradaCountryModulesResp()
		{
			CountryModules = Array.Empty<string>();
		}

		[DataMember]
		public string[] CountryModules { get; set; }

		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract(Namespace = "http://lprservice.example/2/LPRCommand")]
	public class GetDetectedLicensePlatesResp : IExtensibleDataObject
	{
		public GetDetectedLicensePlatesResp()
		{
			DetectedLicensePlates = Array.Empty<DetectedLicensePlate>();
		}

		[DataMember]
		public DetectedLicensePlate[] DetectedLicensePlates { get; set; }

		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract(Namespace = "http://lprservice.example/2/LPRCommand")]
	public class SystemConfigurationHasChangedResp : IExtensibleDataObject
	{
		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract(Namespace = "http://lprservice.example/2/LPRCommand")]
	public class AnalyzeJpegResp : IExtensibleDataObject
	{
		/// <summary>
		/// The type is nested in RecognitionDetails, so the result's shape is defined there.
		/// </summary>
		[DataMember]
		public RecognitionDetails.RecognitionResult RecognitionResult { get; set; }

		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
	}

	/// <summary>
	/// The empty responses that follow carry no data and only confirm that the operation returned.
	/// </summary>
	[DataContract(Namespace = "http://lprservice.example/2/LPRCommand")]
	public class AddLicensePlateListResp : IExtensibleDataObject
	{
		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract(Namespace = "http://lprservice.example/2/LPRCommand")]
	public class DeleteLicensePlateListResp : IExtensibleDataObject
	{
		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract(Namespace = "http://lprservice.example/2/LPRCommand")]
	public class RenameLicensePlateListResp : IExtensibleDataObject
	{
		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract(Namespace = "http://lprservice.example/2/LPRCommand")]
	public class ModifyLicensePlateListResp : IExtensibleDataObject
	{
		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract(Namespace = "http://lprservice.example/2/LPRCommand")]
	public class AddLicensePlatesResp : IExtensibleDataObject
	{
		/// <summary>
		/// Count of plates the service reports as added, which can differ from the number sent in
		/// the request.
		/// </summary>
		[DataMember]
		public int Count { get; set; }

		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract(Namespace = "http://lprservice.example/2/LPRCommand")]
	public class DeleteLicensePlatesResp : IExtensibleDataObject
	{
		[DataMember]
		public int Count { get; set; }

		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract(Namespace = "http://lprservice.example/2/LPRCommand")]
	public class ClearLicensePlatesResp : IExtensibleDataObject
	{
		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract(Namespace = "http://lprservice.example/2/LPRCommand")]
	public class GetLicensePlateListsResp : IExtensibleDataObject
	{
		[DataMember]
		public LicensePlateList[] LicensePlateLists { get; set; }

		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract(Namespace = "http://lprservice.example/2/LPRCommand")]
	public class GetCountryModulesWithLicensePlateStylesResp : IExtensibleDataObject
	{
		[DataMember]
		public CountryModuleWithLicensePlateStyles[] CountryModuleWithLicensePlateStyles { get; set; }

		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract(Namespace = "http://lprservice.example/2/LPRCommand")]
	public class PatchCountryModulesLicensePlateStylesResp : IExtensibleDataObject
	{
		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract(Namespace = "http://lprservice.example/2/LPRCommand")]
	public class PatchLicensePlateStyleAliasResp : IExtensibleDataObject
	{
		/// <summary>
		/// Placed before the data member, but with no Order set DataContractSerializer writes
		/// members alphabetically, so source order does not affect the XML.
		/// </summary>
		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

		[DataMember]
		public LicensePlateStyleAlias[] LicensePlateStyleAliases { get; set; }
	}

	[DataContract(Namespace = "http://lprservice.example/2/LPRCommand")]
	public class DeleteLicensePlateStyleAliasResp : IExtensibleDataObject
	{
		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

		[DataMember]
		public LicensePlateStyleAlias[] LicensePlateStyleAliases { get; set; }
	}

	[DataContract(Namespace = "http://lprservice.example/2/LPRCommand")]
	public class GetLicensePlateStyleAliasResp : IExtensibleDataObject
	{
		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

		[DataMember]
		public LicensePlateStyleAlias[] LicensePlateStyleAliases { get; set; }
	}

	[DataContract(Namespace = "http://lprservice.example/2/LPRCommand")]
	public class GetLicensePlatesResp : IExtensibleDataObject
	{
		/// <summary>
		/// Kept as a DataMember next to LicensePlateInfos so older clients still get data. New code
		/// should read LicensePlateInfos.
		/// </summary>
		[DataMember]
		[Obsolete("Kept for backward compatibility. Use LicensePlateInfos instead.")]
		public LicensePlate[] LicensePlates { get; set; }

		[DataMember]
		public LicensePlateInfo[] LicensePlateInfos { get; set; }

		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract(Namespace = "http://lprservice.example/2/LPRCommand")]
	public class LookupLicensePlateInfosResp : IExtensibleDataObject
	{
		[DataMember]
		public LicensePlateLookupResultGroup[] LicensePlateLookupResultGroups { get; set; }

		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract(Namespace = "http://lprservice.example/2/LPRCommand")]
	public class GetLicensePlateCountResp : IExtensibleDataObject
	{
		[DataMember]
		public int Count { get; set; }

		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract(Namespace = "http://lprservice.example/2/LPRCommand")]
	public class SearchLicensePlateEventsResp : IExtensibleDataObject
	{
		[DataMember]
		public Guid SearchId { get; set; }

		/// <summary>
		/// Search results use the platform alarm proxy's EventLine type instead of a contract from
		/// this file.
		/// </summary>
		[DataMember]
		public VideoOS.Platform.Proxy.Alarm.EventLine[] Result { get; set; }

		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract(Namespace = "http://lprservice.example/2/LPRCommand")]
	public class GetVideoSourcesResp : IExtensibleDataObject
	{
		/// <summary>
		/// Video sources and country codes come back as plain strings with no further structure.
		/// </summary>
		[DataMember]
		public string[] VideoSources { get; set; }

		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract(Namespace = "http://lprservice.example/2/LPRCommand")]
	public class GetAllCountryCodesResp : IExtensibleDataObject
	{
		[DataMember]
		public string[] CountryCodes { get; set; }

		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract(Namespace = "http://lprservice.example/2/LPRCommand")]
	public class SetSnapshotsResp : IExtensibleDataObject
	{
		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract(Namespace = "http://lprservice.example/2/LPRCommand")]
	public class DeleteSnapshotsResp : IExtensibleDataObject
	{
		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract(Namespace = "http://lprservice.example/2/LPRCommand")]
	public class GetSnapshotsResp : IExtensibleDataObject
	{
		[DataMember]
		public SnapshotData[] Snapshots { get; set; }

		/// <summary>
		/// Tells the caller to request another window, with a StartIndex moved past the snapshots
		/// already received.
		/// </summary>
		[DataMember]
		public bool More { get; set; }

		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
	}

	/// <summary>
	/// Inside this namespace an unqualified Point resolves to this class, not to
	/// System.Drawing.Point, even though System.Drawing is imported above.
	/// </summary>
	[DataContract(Namespace = "http://lprservice.example/2/LPRCommand")]
	public class Point : IExtensibleDataObject
	{
		[DataMember]
		public float X { get; set; }

		[DataMember]
		public float Y { get; set; }

		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
	}
}
