using System;
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.Portable.VideoChannel {
	/// <summary>
	/// <para> In case StreamType is Playback Type then time is in UTC time used between server and <see cref="VideoOS.MobileSDKNetCore.VideoChannel.MetaChannel.MetaChannel"/> </para>
	/// </summary>
    public interface IStreamData : IRawData {
		/// <summary>
		/// Gets stream type of the streamed frame.
		/// </summary>
		StreamParamsHelper.StreamType StreamType { get; }
		/// <summary>
		/// <para> Indicates when starts the period described by <seealso cref="EndTimeUtc"/> </para>
		/// <para> Initialized to <see cref="SpecialTimes.Invalid"/> if unused </para>
		/// <para> If StreamType is Playback type then it is initilized to <see cref="SpecialTimes.Now"/> </para>
		/// </summary>
		DateTime RequestedTimeUTC { get; }
		/// <summary>
		/// <para> Indicates when starts the period described by EndTimeUtc </para>
		/// <para> Initialized to <see cref="SpecialTimes.Invalid"/> if unused </para>
		/// <para> If StreamType is Playback type then it is initialized to <see cref="SpecialTimes.Now"/></para>
		/// </summary>
		DateTime BeginTimeUtc { get; }
		/// <summary>
		/// Indicates the period end.
		/// </summary>
		DateTime EndTimeUtc { get; }
		/// <summary>
		/// In case if <see cref="StreamType"/> is a <see cref="StreamParamsHelper.StreamType"/>.Playback type then this field carries information about the smart gap
		/// </summary>
		DateTime PrevTimeUtc { get; }
    }
}
