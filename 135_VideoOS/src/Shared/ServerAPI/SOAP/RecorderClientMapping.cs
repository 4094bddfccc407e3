/*
 * Converts recorder data in both directions between the SOAP proxy classes and the shared
 * interface types and business enums. Each ToDto turns a proxy object into a DTO and returns it
 * typed as an interface. Each ToProxy builds the matching proxy object from any implementation of
 * that interface. Nested members go through the same overloads, so converting a PtzSessionInfo
 * also converts its User, and a SmartSearchResult converts its mask and motion areas. The methods
 * keep no state. Enums are matched by member name, and a null object converts to null at every
 * level.
 */
using System;
using System.Linq;

using Proxy = VideoOS.Common.Proxy.Recorder;

using DtoNS = VideoOS.Common.Proxy.Recorder;
using BD = VideoOS.Shared.ServerAPI.BusinessData;
using I = VideoOS.Shared.ServerAPI.Interface;
using IRwrapper = VideoOS.Shared.ServerAPI.Interface.RecorderAPI;

using PRO = VideoOS.RemoteClient.Common;
using V = VideoOS.Shared.ServerAPI.Interface;

namespace VideoOS.Shared.ServerAPI.SOAP
{
    /// <summary>
    /// Most pairs mirror each other field for field, so a new property on either side has to be
    /// added to both the ToDto and the ToProxy method. Otherwise it is silently dropped on one
    /// trip.
    /// </summary>
    internal static class RecorderClientMapping
    {
	    /// <summary>
	    /// The DtoNS and Proxy aliases point at the same namespace, so the DTO classes are built
	    /// from the same namespace the proxy classes come from. This overload is also the only one
	    /// here that returns a concrete DTO type rather than an interface.
	    /// </summary>
	    static public DtoNS.ClientCapabilitiesDto ToDto(this Proxy.ClientCapabilities proxy)
	    {
		    if(proxy == null)	return null;
		    return new DtoNS.ClientCapabilitiesDto {PrivacyMask = proxy.PrivacyMask, PrivacyMaskVersion = proxy.PrivacyMaskVersion};
	    }
	    static public I.IImageMask ToDto(this Proxy.ImageMask proxy)
	    {
		    if(proxy == null)	return null;
		    // Size goes through the private ToDto(Proxy.Size) further down. A null Size on the
		    // proxy becomes a null Size on the DTO rather than an empty one.
		    return new DtoNS.ImageMaskDto {Mask = proxy.Mask, Size = ToDto(proxy.Size)};
	    }
	    static public I.IJPEGData ToDto(this Proxy.JPEGData proxy)
	    {
		    if(proxy == null)	return null;
		    return new DtoNS.JPEGDataDto {Data = proxy.Data, Time = proxy.Time};
	    }
	    static public I.IManualRecordingInfo ToDto(this Proxy.ManualRecordingInfo proxy)
	    {
		    if(proxy == null)	return null;
		    return new DtoNS.ManualRecordingInfoDto {DeviceId = proxy.DeviceId, IsManualRecording = proxy.IsManualRecording};
	    }
	    static public I.IManualRecordingResult ToDto(this Proxy.ManualRecordingResult proxy)
	    {
		    if(proxy == null)	return null;
		    // The proxy's result code is cast straight to the business enum by number, not by
		    // name. A code of 3 becomes (ManualRecordingResultCode)3 even if no member has that
		    // value.
		    return new DtoNS.ManualRecordingResultDto {DeviceId = proxy.DeviceId, Message = proxy.Message, ResultCode = (BD.ManualRecordingResultCode)proxy.ResultCode};
	    }
	    static public I.IMotionAreaInfo ToDto(this Proxy.MotionAreaInfo proxy)
	    {
		    if(proxy == null)	return null;
		    return new DtoNS.MotionAreaInfoDto {X = proxy.X, Y = proxy.Y, Width = proxy.Width, Height = proxy.Height};
	    }
	    static public I.IMotionAreaInfos ToDto(this Proxy.MotionAreaInfos proxy)
	    {
		    if(proxy == null)	return null;
		    // A null Areas array becomes an empty array, so the DTO's Areas is never null. A null
		    // element inside the array stays null, because the element overload returns null for
		    // null.
		    return new DtoNS.MotionAreaInfosDto {Resolution = ToDto(proxy.Resolution), Areas = proxy.Areas?.Select(ToDto).ToArray() ?? Array.Empty<I.IMotionAreaInfo>()};
	    }
	    static public I.IMulticastInfo ToDto(this Proxy.MulticastInfo proxy)
	    {
		    if(proxy == null)	return null;
		    return new DtoNS.MulticastInfoDto {DeviceId = proxy.DeviceId, IPAddress = proxy.IPAddress, ServerPort = proxy.ServerPort, ClientPort = proxy.ClientPort, KeepAliveInterval = ToDto(proxy.KeepAliveInterval), Encrypted = proxy.Encrypted, MulticastSessionId = proxy.MulticastSessionId, SSRC = proxy.SSRC, PrivacyMask = proxy.PrivacyMask, PrivacyMaskVersion = proxy.PrivacyMaskVersion, Success = proxy.Success};
	    }
	    static public I.IPTZArgs ToDto(this Proxy.PTZArgs proxy)
	    {
		    if(proxy == null)	return null;
		    // Each of the three pair lists is converted on its own, and a null list becomes an
		    // empty array of the interface type. Select(ToDto) picks the PTZPairDouble or
		    // PTZPairBoolean overload from the element type.
		    return new DtoNS.PTZArgsDto {movement = proxy.movement?.Select(ToDto).ToArray() ?? Array.Empty<I.IPTZPairDouble>(), speed = proxy.speed?.Select(ToDto).ToArray() ?? Array.Empty<I.IPTZPairDouble>(), automatic = proxy.automatic?.Select(ToDto).ToArray() ?? Array.Empty<I.IPTZPairBoolean>(), Normalized = proxy.Normalized};
	    }
	    static public I.IPTZPairBoolean ToDto(this Proxy.PTZPairBoolean proxy)
	    {
		    if(proxy == null)	return null;
		    return new DtoNS.PTZPairBooleanDto {name = proxy.name, value = proxy.value};
	    }
	    static public I.IPTZPairDouble ToDto(this Proxy.PTZPairDouble proxy)
	    {
		    if(proxy == null)	return null;
		    return new DtoNS.PTZPairDoubleDto {name = proxy.name, value = proxy.value};
	    }
	    static public I.IPtzSessionInfo ToDto(this Proxy.PtzSessionInfo proxy)
	    {
		    if(proxy == null)	return null;
		    // User goes through the IUserInfo overload, which lives in the RecorderAPI interface
		    // namespace rather than the general one. A session without a user keeps a null User.
		    return new DtoNS.PtzSessionInfoDto {DeviceId = proxy.DeviceId, PatrollingProfileId = proxy.PatrollingProfileId, ManualPatrollingProfileId = proxy.ManualPatrollingProfileId, User = ToDto(proxy.User), Priority = proxy.Priority, Reserved = proxy.Reserved, IsPatrolling = proxy.IsPatrolling, IsAnonymous = proxy.IsAnonymous, IsPaused = proxy.IsPaused, TimeoutSec = proxy.TimeoutSec, TimeoutLeftSec = proxy.TimeoutLeftSec, IsLicensed = proxy.IsLicensed};
	    }
	    static public I.ISequenceEntry ToDto(this Proxy.SequenceEntry proxy)
	    {
		    if(proxy == null)	return null;
		    return new DtoNS.SequenceEntryDto {TimeBegin = proxy.TimeBegin, TimeTrigged = proxy.TimeTrigged, TimeEnd = proxy.TimeEnd};
	    }
	    static public I.ISequenceType ToDto(this Proxy.SequenceType proxy)
	    {
		    if(proxy == null)	return null;
		    return new DtoNS.SequenceTypeDto {Id = proxy.Id, Name = proxy.Name};
	    }
	    /// <summary>
	    /// This overload is private, so outside code cannot turn a Proxy.Size into an ISize through
	    /// this class. It is used only by the ImageMask and MotionAreaInfos conversions.
	    /// </summary>
	    static private I.ISize ToDto(this Proxy.Size proxy)
	    {
		    if(proxy == null)	return null;
		    return new DtoNS.SizeDto {Height = proxy.Height, Width = proxy.Width};
	    }
	    static public I.ISmartSearchResult ToDto(this Proxy.SmartSearchResult proxy)
	    {
		    if(proxy == null)	return null;
		    // Both nested members are converted with their own overloads. So a result with a mask
		    // but no motion areas keeps its mask and gets a null MotionAreas.
		    return new DtoNS.SmartSearchResultDto {ImageTime = proxy.ImageTime, MotionMask = ToDto(proxy.MotionMask), MotionAreas = ToDto(proxy.MotionAreas)};
	    }
	    static public I.ISmartSearchStatus ToDto(this Proxy.SmartSearchStatus proxy)
	    {
		    if(proxy == null)	return null;
		    // Status is an enum, so this calls the name-based enum overload below and not a
		    // null-checked object overload.
		    return new DtoNS.SmartSearchStatusDto {CurrentSearchTime = proxy.CurrentSearchTime, Status = ToDto(proxy.Status)};
	    }
	    static public I.ITimeDuration ToDto(this Proxy.TimeDuration proxy)
	    {
		    if(proxy == null)	return null;
		    return new DtoNS.TimeDurationDto {MicroSeconds = proxy.MicroSeconds};
	    }
	    static public I.ITimeLineInformationData ToDto(this Proxy.TimeLineInformationData proxy)
	    {
		    if(proxy == null)	return null;
		    // Interval is a TimeDuration object converted separately, so a null Interval stays
		    // null. Data is assigned as it is, without conversion.
		    return new DtoNS.TimeLineInformationDataDto {DeviceId = proxy.DeviceId, Type = proxy.Type, BeginTime = proxy.BeginTime, Interval = ToDto(proxy.Interval), Count = proxy.Count, Data = proxy.Data};
	    }
	    static public IRwrapper.IUserInfo ToDto(this Proxy.UserInfo proxy)
	    {
		    if(proxy == null)	return null;
		    return new DtoNS.UserInfoDto {Sid = proxy.Sid, DisplayName = proxy.DisplayName};
	    }
	    /// <summary>
	    /// There is no null check because the argument is a value type. The member is found by its
	    /// name, so the numeric values of the two enums may differ. Enum.Parse throws
	    /// ArgumentException if the business enum has no member with that name. A value with no
	    /// named member turns into a numeric string, and the parse yields the same number.
	    /// </summary>
	    static public BD.SmartSearchStatusType ToDto(this Proxy.SmartSearchStatusType proxy)
	    {
		    return (BD.SmartSearchStatusType)Enum.Parse(typeof(BD.SmartSearchStatusType), proxy.ToString());
	    }

	    static public PRO.Drivers.IOState ToDto(this Proxy.IOState proxy)
	    {
		    // Unknown is returned directly without going through the name lookup. Every other
		    // value is matched by name like the enum overload above.
		    if(proxy == Proxy.IOState.Unknown) return PRO.Drivers.IOState.Unknown;
		    return (PRO.Drivers.IOState)Enum.Parse(typeof(PRO.Drivers.IOState), proxy.ToString());
	    }

	    /// <summary>
	    /// Reverse direction: this overload takes the concrete DTO class, while every other ToProxy
	    /// takes the interface.
	    /// </summary>
	    static public Proxy.ClientCapabilities ToProxy(this DtoNS.ClientCapabilitiesDto dto)
	    {
		    if(dto == null)	return null;
		    return new Proxy.ClientCapabilities {PrivacyMask = dto.PrivacyMask, PrivacyMaskVersion = dto.PrivacyMaskVersion};
	    }
	    static public Proxy.ImageMask ToProxy(this I.IImageMask dto)
	    {
		    if(dto == null)	return null;
		    // Unlike ToDto(Proxy.Size), the ToProxy overload for ISize is public. A null Size
		    // still gives a null proxy Size.
		    return new Proxy.ImageMask {Mask = dto.Mask, Size = ToProxy(dto.Size)};
	    }
	    static public Proxy.JPEGData ToProxy(this I.IJPEGData dto)
	    {
		    if(dto == null)	return null;
		    return new Proxy.JPEGData {Data = dto.Data, Time = dto.Time};
	    }
	    static public Proxy.ManualRecordingInfo ToProxy(this I.IManualRecordingInfo dto)
	    {
		    if(dto == null)	return null;
		    return new Proxy.ManualRecordingInfo {DeviceId = dto.DeviceId, IsManualRecording = dto.IsManualRecording};
	    }
	    static public Proxy.ManualRecordingResult ToProxy(this I.IManualRecordingResult dto)
	    {
		    if(dto == null)	return null;
		    // The business enum is written back as its plain int value, which undoes the numeric
		    // cast in ToDto(ManualRecordingResult).
		    return new Proxy.ManualRecordingResult {DeviceId = dto.DeviceId, ResultCode = (int)dto.ResultCode, Message = dto.Message};
	    }
	    static public Proxy.MotionAreaInfo ToProxy(this I.IMotionAreaInfo dto)
	    {
		    if(dto == null)	return null;
		    return new Proxy.MotionAreaInfo {X = dto.X, Y = dto.Y, Width = dto.Width, Height = dto.Height};
	    }
	    static public Proxy.MotionAreaInfos ToProxy(this I.IMotionAreaInfos dto)
	    {
		    if(dto == null)	return null;
		    // A null Areas collection on the interface becomes an empty proxy array. So a trip
		    // through ToDto and back turns a null Areas into an empty one, not null.
		    return new Proxy.MotionAreaInfos {Resolution = ToProxy(dto.Resolution), Areas = dto.Areas?.Select(ToProxy).ToArray() ?? Array.Empty<Proxy.MotionAreaInfo>()};
	    }
	    static public Proxy.MulticastInfo ToProxy(this I.IMulticastInfo dto)
	    {
		    if(dto == null)	return null;
		    return new Proxy.MulticastInfo {DeviceId = dto.DeviceId, IPAddress = dto.IPAddress, ServerPort = dto.ServerPort, ClientPort = dto.ClientPort, KeepAliveInterval = ToProxy(dto.KeepAliveInterval), Encrypted = dto.Encrypted, MulticastSessionId = dto.MulticastSessionId, SSRC = dto.SSRC, PrivacyMask = dto.PrivacyMask, PrivacyMaskVersion = dto.PrivacyMaskVersion, Success = dto.Success};
	    }
	    static public Proxy.PTZArgs ToProxy(this I.IPTZArgs dto)
	    {
		    if(dto == null)	return null;
		    // As in the ToDto direction, each of the three pair collections is converted
		    // separately, and a null collection becomes an empty proxy array.
		    return new Proxy.PTZArgs {movement = dto.movement?.Select(ToProxy).ToArray() ?? Array.Empty<Proxy.PTZPairDouble>(), speed = dto.speed?.Select(ToProxy).ToArray() ?? Array.Empty<Proxy.PTZPairDouble>(), automatic = dto.automatic?.Select(ToProxy).ToArray() ?? Array.Empty<Proxy.PTZPairBoolean>(), Normalized = dto.Normalized};
	    }
	    static public Proxy.PTZPairBoolean ToProxy(this I.IPTZPairBoolean dto)
	    {
		    if(dto == null)	return null;
		    return new Proxy.PTZPairBoolean {name = dto.name, value = dto.value};
	    }
	    static public Proxy.PTZPairDouble ToProxy(this I.IPTZPairDouble dto)
	    {
		    if(dto == null)	return null;
		    return new Proxy.PTZPairDouble {name = dto.name, value = dto.value};
	    }
	    static public Proxy.PtzSessionInfo ToProxy(this I.IPtzSessionInfo dto)
	    {
		    if(dto == null)	return null;
		    // User is converted with the IUserInfo overload. The other members are copied as they
		    // are.
		    return new Proxy.PtzSessionInfo {DeviceId = dto.DeviceId, PatrollingProfileId = dto.PatrollingProfileId, ManualPatrollingProfileId = dto.ManualPatrollingProfileId, User = ToProxy(dto.User), Priority = dto.Priority, Reserved = dto.Reserved, IsPatrolling = dto.IsPatrolling, IsAnonymous = dto.IsAnonymous, IsPaused = dto.IsPaused, TimeoutSec = dto.TimeoutSec, TimeoutLeftSec = dto.TimeoutLeftSec, IsLicensed = dto.IsLicensed};
	    }
	    static public Proxy.SequenceEntry ToProxy(this I.ISequenceEntry dto)
	    {
		    if(dto == null)	return null;
		    return new Proxy.SequenceEntry {TimeBegin = dto.TimeBegin, TimeTrigged = dto.TimeTrigged, TimeEnd = dto.TimeEnd};
	    }
	    static public Proxy.SequenceType ToProxy(this I.ISequenceType dto)
	    {
		    if(dto == null)	return null;
		    return new Proxy.SequenceType {Id = dto.Id, Name = dto.Name};
	    }
	    static public Proxy.Size ToProxy(this I.ISize dto)
	    {
		    if(dto == null)	return null;
		    return new Proxy.Size {Height = dto.Height, Width = dto.Width};
	    }
	    static public Proxy.SmartSearchResult ToProxy(this I.ISmartSearchResult dto)
	    {
		    if(dto == null)	return null;
		    // MotionMask and MotionAreas use the ImageMask and MotionAreaInfos overloads, which in
		    // turn convert their Size and each area.
		    return new Proxy.SmartSearchResult {ImageTime = dto.ImageTime, MotionMask = ToProxy(dto.MotionMask), MotionAreas = ToProxy(dto.MotionAreas)};
	    }
	    static public Proxy.SmartSearchStatus ToProxy(this I.ISmartSearchStatus dto)
	    {
		    if(dto == null)	return null;
		    // Status uses the name-based enum overload. It throws if the proxy enum lacks a member
		    // with the same name.
		    return new Proxy.SmartSearchStatus {CurrentSearchTime = dto.CurrentSearchTime, Status = ToProxy(dto.Status)};
	    }
	    static public Proxy.TimeDuration ToProxy(this I.ITimeDuration dto)
	    {
		    if(dto == null)	return null;
		    return new Proxy.TimeDuration {MicroSeconds = dto.MicroSeconds};
	    }
	    static public Proxy.TimeLineInformationData ToProxy(this I.ITimeLineInformationData dto)
	    {
		    if(dto == null)	return null;
		    // Interval is rebuilt as a proxy TimeDuration, which carries only the MicroSeconds
		    // value.
		    return new Proxy.TimeLineInformationData {DeviceId = dto.DeviceId, Type = dto.Type, BeginTime = dto.BeginTime, Interval = ToProxy(dto.Interval), Count = dto.Count, Data = dto.Data};
	    }
	    static public Proxy.UserInfo ToProxy(this IRwrapper.IUserInfo dto)
	    {
		    if(dto == null)	return null;
		    return new Proxy.UserInfo {Sid = dto.Sid, DisplayName = dto.DisplayName};
	    }
	    static public Proxy.SmartSearchStatusType ToProxy(this BD.SmartSearchStatusType dto)
	    {
		    // This mirrors ToDto(Proxy.SmartSearchStatusType). The conversion works only when both
		    // enums share member names, and a missing name makes Enum.Parse throw
		    // ArgumentException.
		    return (Proxy.SmartSearchStatusType)Enum.Parse(typeof(Proxy.SmartSearchStatusType), dto.ToString());
	    }

	    static public Proxy.IOState ToProxy(this PRO.Drivers.IOState dto)
	    {
		    // Unknown maps straight to Unknown. Any other state is matched by its name, and
		    // Enum.Parse throws if the proxy IOState has no member with that name.
		    if(dto == PRO.Drivers.IOState.Unknown) return Proxy.IOState.Unknown;
		    return (Proxy.IOState)Enum.Parse(typeof(Proxy.IOState), dto.ToString());
	    }
	}
}
