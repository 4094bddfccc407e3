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
    /// Maps recorder web-service proxy types to the client's DTO interfaces (ToDto) and back
    /// (ToProxy); every reference-type overload returns null for null input, so nested members that
    /// are absent stay null rather than failing.
    /// </summary>
    internal static class RecorderClientMapping
    {
	    static public DtoNS.ClientCapabilitiesDto ToDto(Proxy.ClientCapabilities proxy)
	    {
		    if(proxy == null)	return null;
		    return new DtoNS.ClientCapabilitiesDto {PrivacyMask = proxy.PrivacyMask, PrivacyMaskVersion = proxy.PrivacyMaskVersion};
	    }
	    static public I.IImageMask ToDto(Proxy.ImageMask proxy)
	    {
		    if(proxy == null)	return null;
		    return new DtoNS.ImageMaskDto {Mask = proxy.Mask, Size = ToDto(proxy.Size)};
	    }
	    static public I.IJPEGData ToDto(Proxy.JPEGData proxy)
	    {
		    if(proxy == null)	return null;
		    return new DtoNS.JPEGDataDto {Data = proxy.Data, Time = proxy.Time};
	    }
	    static public I.IManualRecordingInfo ToDto(Proxy.ManualRecordingInfo proxy)
	    {
		    if(proxy == null)	return null;
		    return new DtoNS.ManualRecordingInfoDto {DeviceId = proxy.DeviceId, IsManualRecording = proxy.IsManualRecording};
	    }
	    static public I.IManualRecordingResult ToDto(Proxy.ManualRecordingResult proxy)
	    {
		    if(proxy == null)	return null;
		    // The result code is cast by numeric value, not by name, so a server code with no
		    // matching BD.ManualRecordingResultCode member passes through as an unnamed enum value
		    // instead of throwing.
		    return new DtoNS.ManualRecordingResultDto {DeviceId = proxy.DeviceId, Message = proxy.Message, ResultCode = (BD.ManualRecordingResultCode)proxy.ResultCode};
	    }
	    static public I.IMotionAreaInfo ToDto(Proxy.MotionAreaInfo proxy)
	    {
		    if(proxy == null)	return null;
		    return new DtoNS.MotionAreaInfoDto {X = proxy.X, Y = proxy.Y, Width = proxy.Width, Height = proxy.Height};
	    }
	    static public I.IMotionAreaInfos ToDto(Proxy.MotionAreaInfos proxy)
	    {
		    if(proxy == null)	return null;
		    // A missing Areas array becomes an empty array, never null, so callers can enumerate
		    // it without a check; a null element inside the array stays null.
		    return new DtoNS.MotionAreaInfosDto {Resolution = ToDto(proxy.Resolution), Areas = proxy.Areas?.Select(ToDto).ToArray() ?? Array.Empty<I.IMotionAreaInfo>()};
	    }
	    static public I.IMulticastInfo ToDto(Proxy.MulticastInfo proxy)
	    {
		    if(proxy == null)	return null;
		    return new DtoNS.MulticastInfoDto {DeviceId = proxy.DeviceId, IPAddress = proxy.IPAddress, ServerPort = proxy.ServerPort, ClientPort = proxy.ClientPort, KeepAliveInterval = ToDto(proxy.KeepAliveInterval), Encrypted = proxy.Encrypted, MulticastSessionId = proxy.MulticastSessionId, SSRC = proxy.SSRC, PrivacyMask = proxy.PrivacyMask, PrivacyMaskVersion = proxy.PrivacyMaskVersion, Success = proxy.Success};
	    }
	    static public I.IPTZArgs ToDto(Proxy.PTZArgs proxy)
	    {
		    if(proxy == null)	return null;
		    // Each PTZ list is normalized the same way: null on the wire becomes an empty array,
		    // so an omitted axis list and an empty one look identical after mapping.
		    return new DtoNS.PTZArgsDto {movement = proxy.movement?.Select(ToDto).ToArray() ?? Array.Empty<I.IPTZPairDouble>(), speed = proxy.speed?.Select(ToDto).ToArray() ?? Array.Empty<I.IPTZPairDouble>(), automatic = proxy.automatic?.Select(ToDto).ToArray() ?? Array.Empty<I.IPTZPairBoolean>(), Normalized = proxy.Normalized};
	    }
	    static public I.IPTZPairBoolean ToDto(Proxy.PTZPairBoolean proxy)
	    {
		    if(proxy == null)	return null;
		    return new DtoNS.PTZPairBooleanDto {name = proxy.name, value = proxy.value};
	    }
	    static public I.IPTZPairDouble ToDto(Proxy.PTZPairDouble proxy)
	    {
		    if(proxy == null)	return null;
		    return new DtoNS.PTZPairDoubleDto {name = proxy.name, value = proxy.value};
	    }
	    static public I.IPtzSessionInfo ToDto(Proxy.PtzSessionInfo proxy)
	    {
		    if(proxy == null)	return null;
		    return new DtoNS.PtzSessionInfoDto {DeviceId = proxy.DeviceId, PatrollingProfileId = proxy.PatrollingProfileId, ManualPatrollingProfileId = proxy.ManualPatrollingProfileId, User = ToDto(proxy.User), Priority = proxy.Priority, Reserved = proxy.Reserved, IsPatrolling = proxy.IsPatrolling, IsAnonymous = proxy.IsAnonymous, IsPaused = proxy.IsPaused, TimeoutSec = proxy.TimeoutSec, TimeoutLeftSec = proxy.TimeoutLeftSec, IsLicensed = proxy.IsLicensed};
	    }
	    static public I.ISequenceEntry ToDto(Proxy.SequenceEntry proxy)
	    {
		    if(proxy == null)	return null;
		    return new DtoNS.SequenceEntryDto {TimeBegin = proxy.TimeBegin, TimeTrigged = proxy.TimeTrigged, TimeEnd = proxy.TimeEnd};
	    }
	    static public I.ISequenceType ToDto(Proxy.SequenceType proxy)
	    {
		    if(proxy == null)	return null;
		    return new DtoNS.SequenceTypeDto {Id = proxy.Id, Name = proxy.Name};
	    }
	    /// <summary>
	    /// Private here but public in the ToProxy direction; other callers only reach it through
	    /// the nested mappings for masks and motion areas.
	    /// </summary>
	    static private I.ISize ToDto(Proxy.Size proxy)
	    {
		    if(proxy == null)	return null;
		    return new DtoNS.SizeDto {Height = proxy.Height, Width = proxy.Width};
	    }
	    static public I.ISmartSearchResult ToDto(Proxy.SmartSearchResult proxy)
	    {
		    if(proxy == null)	return null;
		    return new DtoNS.SmartSearchResultDto {ImageTime = proxy.ImageTime, MotionMask = ToDto(proxy.MotionMask), MotionAreas = ToDto(proxy.MotionAreas)};
	    }
	    static public I.ISmartSearchStatus ToDto(Proxy.SmartSearchStatus proxy)
	    {
		    if(proxy == null)	return null;
		    return new DtoNS.SmartSearchStatusDto {CurrentSearchTime = proxy.CurrentSearchTime, Status = ToDto(proxy.Status)};
	    }
	    static public I.ITimeDuration ToDto(Proxy.TimeDuration proxy)
	    {
		    if(proxy == null)	return null;
		    return new DtoNS.TimeDurationDto {MicroSeconds = proxy.MicroSeconds};
	    }
	    static public I.ITimeLineInformationData ToDto(Proxy.TimeLineInformationData proxy)
	    {
		    if(proxy == null)	return null;
		    return new DtoNS.TimeLineInformationDataDto {DeviceId = proxy.DeviceId, Type = proxy.Type, BeginTime = proxy.BeginTime, Interval = ToDto(proxy.Interval), Count = proxy.Count, Data = proxy.Data};
	    }
	    static public IRwrapper.IUserInfo ToDto(Proxy.UserInfo proxy)
	    {
		    if(proxy == null)	return null;
		    return new DtoNS.UserInfoDto {Sid = proxy.Sid, DisplayName = proxy.DisplayName};
	    }
	    /// <summary>
	    /// Enum mapping goes by member name, not numeric value, so the two enums may number their
	    /// members differently; a name present on one side only makes Enum.Parse throw
	    /// ArgumentException.
	    /// </summary>
	    static public BD.SmartSearchStatusType ToDto(Proxy.SmartSearchStatusType proxy)
	    {
		    return (BD.SmartSearchStatusType)Enum.Parse(typeof(BD.SmartSearchStatusType), proxy.ToString());
	    }

	    /// <summary>
	    /// Mapped by name like the search status; Unknown is handled first so it converts even
	    /// where the name lookup would not, and any other name missing from the target enum throws.
	    /// </summary>
	    static public PRO.Drivers.IOState ToDto(Proxy.IOState proxy)
	    {
		    if(proxy == Proxy.IOState.Unknown) return PRO.Drivers.IOState.Unknown;
		    return (PRO.Drivers.IOState)Enum.Parse(typeof(PRO.Drivers.IOState), proxy.ToString());
	    }

	    static public Proxy.ClientCapabilities ToProxy(DtoNS.ClientCapabilitiesDto dto)
	    {
		    if(dto == null)	return null;
		    return new Proxy.ClientCapabilities {PrivacyMask = dto.PrivacyMask, PrivacyMaskVersion = dto.PrivacyMaskVersion};
	    }
	    static public Proxy.ImageMask ToProxy(I.IImageMask dto)
	    {
		    if(dto == null)	return null;
		    return new Proxy.ImageMask {Mask = dto.Mask, Size = ToProxy(dto.Size)};
	    }
	    static public Proxy.JPEGData ToProxy(I.IJPEGData dto)
	    {
		    if(dto == null)	return null;
		    return new Proxy.JPEGData {Data = dto.Data, Time = dto.Time};
	    }
	    static public Proxy.ManualRecordingInfo ToProxy(I.IManualRecordingInfo dto)
	    {
		    if(dto == null)	return null;
		    return new Proxy.ManualRecordingInfo {DeviceId = dto.DeviceId, IsManualRecording = dto.IsManualRecording};
	    }
	    static public Proxy.ManualRecordingResult ToProxy(I.IManualRecordingResult dto)
	    {
		    if(dto == null)	return null;
		    // Reverse of the cast in the DTO direction; the round trip keeps the numeric code
		    // unchanged.
		    return new Proxy.ManualRecordingResult {DeviceId = dto.DeviceId, ResultCode = (int)dto.ResultCode, Message = dto.Message};
	    }
	    static public Proxy.MotionAreaInfo ToProxy(I.IMotionAreaInfo dto)
	    {
		    if(dto == null)	return null;
		    return new Proxy.MotionAreaInfo {X = dto.X, Y = dto.Y, Width = dto.Width, Height = dto.Height};
	    }
	    static public Proxy.MotionAreaInfos ToProxy(I.IMotionAreaInfos dto)
	    {
		    if(dto == null)	return null;
		    // An empty Areas array is sent rather than null, so the proxy always carries an array
		    // even when the DTO had none.
		    return new Proxy.MotionAreaInfos {Resolution = ToProxy(dto.Resolution), Areas = dto.Areas?.Select(ToProxy).ToArray() ?? Array.Empty<Proxy.MotionAreaInfo>()};
	    }
	    static public Proxy.MulticastInfo ToProxy(I.IMulticastInfo dto)
	    {
		    if(dto == null)	return null;
		    return new Proxy.MulticastInfo {DeviceId = dto.DeviceId, IPAddress = dto.IPAddress, ServerPort = dto.ServerPort, ClientPort = dto.ClientPort, KeepAliveInterval = ToProxy(dto.KeepAliveInterval), Encrypted = dto.Encrypted, MulticastSessionId = dto.MulticastSessionId, SSRC = dto.SSRC, PrivacyMask = dto.PrivacyMask, PrivacyMaskVersion = dto.PrivacyMaskVersion, Success = dto.Success};
	    }
	    static public Proxy.PTZArgs ToProxy(I.IPTZArgs dto)
	    {
		    if(dto == null)	return null;
		    // Null PTZ lists are sent as empty arrays, so the server never receives a null
		    // movement, speed or automatic list from this mapping.
		    return new Proxy.PTZArgs {movement = dto.movement?.Select(ToProxy).ToArray() ?? Array.Empty<Proxy.PTZPairDouble>(), speed = dto.speed?.Select(ToProxy).ToArray() ?? Array.Empty<Proxy.PTZPairDouble>(), automatic = dto.automatic?.Select(ToProxy).ToArray() ?? Array.Empty<Proxy.PTZPairBoolean>(), Normalized = dto.Normalized};
	    }
	    static public Proxy.PTZPairBoolean ToProxy(I.IPTZPairBoolean dto)
	    {
		    if(dto == null)	return null;
		    return new Proxy.PTZPairBoolean {name = dto.name, value = dto.value};
	    }
	    static public Proxy.PTZPairDouble ToProxy(I.IPTZPairDouble dto)
	    {
		    if(dto == null)	return null;
		    return new Proxy.PTZPairDouble {name = dto.name, value = dto.value};
	    }
	    static public Proxy.PtzSessionInfo ToProxy(I.IPtzSessionInfo dto)
	    {
		    if(dto == null)	return null;
		    return new Proxy.PtzSessionInfo {DeviceId = dto.DeviceId, PatrollingProfileId = dto.PatrollingProfileId, ManualPatrollingProfileId = dto.ManualPatrollingProfileId, User = ToProxy(dto.User), Priority = dto.Priority, Reserved = dto.Reserved, IsPatrolling = dto.IsPatrolling, IsAnonymous = dto.IsAnonymous, IsPaused = dto.IsPaused, TimeoutSec = dto.TimeoutSec, TimeoutLeftSec = dto.TimeoutLeftSec, IsLicensed = dto.IsLicensed};
	    }
	    static public Proxy.SequenceEntry ToProxy(I.ISequenceEntry dto)
	    {
		    if(dto == null)	return null;
		    return new Proxy.SequenceEntry {TimeBegin = dto.TimeBegin, TimeTrigged = dto.TimeTrigged, TimeEnd = dto.TimeEnd};
	    }
	    static public Proxy.SequenceType ToProxy(I.ISequenceType dto)
	    {
		    if(dto == null)	return null;
		    return new Proxy.SequenceType {Id = dto.Id, Name = dto.Name};
	    }
	    static public Proxy.Size ToProxy(I.ISize dto)
	    {
		    if(dto == null)	return null;
		    return new Proxy.Size {Height = dto.Height, Width = dto.Width};
	    }
	    static public Proxy.SmartSearchResult ToProxy(I.ISmartSearchResult dto)
	    {
		    if(dto == null)	return null;
		    return new Proxy.SmartSearchResult {ImageTime = dto.ImageTime, MotionMask = ToProxy(dto.MotionMask), MotionAreas = ToProxy(dto.MotionAreas)};
	    }
	    static public Proxy.SmartSearchStatus ToProxy(I.ISmartSearchStatus dto)
	    {
		    if(dto == null)	return null;
		    return new Proxy.SmartSearchStatus {CurrentSearchTime = dto.CurrentSearchTime, Status = ToProxy(dto.Status)};
	    }
	    static public Proxy.TimeDuration ToProxy(I.ITimeDuration dto)
	    {
		    if(dto == null)	return null;
		    return new Proxy.TimeDuration {MicroSeconds = dto.MicroSeconds};
	    }
	    static public Proxy.TimeLineInformationData ToProxy(I.ITimeLineInformationData dto)
	    {
		    if(dto == null)	return null;
		    return new Proxy.TimeLineInformationData {DeviceId = dto.DeviceId, Type = dto.Type, BeginTime = dto.BeginTime, Interval = ToProxy(dto.Interval), Count = dto.Count, Data = dto.Data};
	    }
	    static public Proxy.UserInfo ToProxy(IRwrapper.IUserInfo dto)
	    {
		    if(dto == null)	return null;
		    return new Proxy.UserInfo {Sid = dto.Sid, DisplayName = dto.DisplayName};
	    }
	    /// <summary>
	    /// Name-based like its counterpart; both enums must keep identical member names or the
	    /// conversion throws at runtime.
	    /// </summary>
	    static public Proxy.SmartSearchStatusType ToProxy(BD.SmartSearchStatusType dto)
	    {
		    return (Proxy.SmartSearchStatusType)Enum.Parse(typeof(Proxy.SmartSearchStatusType), dto.ToString());
	    }

	    /// <summary>
	    /// Unknown is matched explicitly before the name lookup, mirroring the DTO direction so the
	    /// round trip keeps it.
	    /// </summary>
	    static public Proxy.IOState ToProxy(PRO.Drivers.IOState dto)
	    {
		    if(dto == PRO.Drivers.IOState.Unknown) return Proxy.IOState.Unknown;
		    return (Proxy.IOState)Enum.Parse(typeof(Proxy.IOState), dto.ToString());
	    }
	}
}
