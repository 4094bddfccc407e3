/*
 * Builds a WebRTCSession on a real RTCPeerConnection with a fake microphone. The tests check the
 * SDP offer it writes, the ICE candidates it gathers, and how SessionHandler.IsOfferRejected
 * judges browser answers. Answer wraps raw SDP text in the JSON form that
 * RTCSessionDescriptionInit parses. Answers are therefore written either by editing the session's
 * own offer or from scratch. The handler is built from nulls and a CodecCache, which is all that
 * IsOfferRejected needs here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging.Abstractions;
using SIPSorceryMedia.Abstractions;
using VideoOS.WebRTC;
using VideoOS.WebRTC.Core.Net;
using VideoOS.WebRTC.DataModel;
using VideoOS.WebRTC.DataModel.Internal;
using VideoOS.WebRTC.DataModels;
using Xunit;

namespace VideoOS.Tests.Gateway
{
	/// <summary>
	/// A WebRTC session of the gateway (239) as its session handler builds it: the offer written
	/// from the session's tracks, the server's candidates, and the browser's answer.
	/// </summary>
	public class WebRTCSessionTests
	{
		/// <summary>
		/// Offers only PCMU at 8000 Hz and records each format the session chooses, so a test can
		/// see which one the browser's answer settled on.
		/// </summary>
		private class Microphone : IAudioSource
		{
			public event EncodedSampleDelegate OnAudioSourceEncodedSample;
			public event SourceErrorDelegate OnAudioSourceError;
			public List<AudioFormat> Chosen { get; } = new List<AudioFormat>();
			/// <summary>
			/// Format id 0 matches the payload type the offer lists for PCMU.
			/// </summary>
			public List<AudioFormat> GetAudioSourceFormats() => new List<AudioFormat> { new AudioFormat(AudioCodecsEnum.PCMU, 0, 8000) };
			public void SetAudioSourceFormat(AudioFormat audioFormat) => Chosen.Add(audioFormat);
			public Task StartAudio() => Task.CompletedTask;
			public Task CloseAudio() => Task.CompletedTask;
		}

		private static SessionHandler Handler() => new SessionHandler(null, null, new CodecCache(), NullLoggerFactory.Instance);

		/// <summary>
		/// OfferSDP is JSON with the SDP text under the sdp property.
		/// </summary>
		private static string Sdp(string descriptionJson) => JsonDocument.Parse(descriptionJson).RootElement.GetProperty("sdp").GetString();

		private static RTCSessionDescriptionInit Answer(string sdp)
		{
			// The parse is asserted here so that a malformed test answer fails at this point and
			// not later.
			Assert.True(RTCSessionDescriptionInit.TryParse(JsonSerializer.Serialize(new { type = "answer", sdp }), out var answer));
			return answer;
		}

		[Fact]
		public void AnAudioSessionOffersItsMicrophonesFormatAndTakesTheFormatTheBrowserAnswers()
		{
			var microphone = new Microphone();
			var handler = Handler();
			var peer = new RTCPeerConnection(new RTCConfiguration());
			var session = new WebRTCSession(NullLogger<WebRTCSession>.Instance, microphone, handler, peer,
				new VideoOSCommandsProtocolHandler(NullLogger<VideoOSCommandsProtocolHandler>.Instance));
			var offer = Sdp(session.OfferSDP);
			var replayed = new List<TrickleIceCandidate>();
			// The subscription comes after the offer was created. The candidate assertion further
			// down expects already gathered candidates to be replayed to it.
			session.OnNewIceCandidate += replayed.Add;

			// Turns the offer into the answer a browser would give: it only receives audio and
			// takes the active DTLS role against the offer's actpass.
			var answer = Answer(offer.Replace("a=sendonly", "a=recvonly").Replace("a=setup:actpass", "a=setup:active"));

			Assert.Contains("m=audio 9 UDP/TLS/RTP/SAVPF 0\r\n", offer);
			Assert.Contains("a=rtpmap:0 PCMU/8000\r\n", offer);
			Assert.Contains("a=sendonly\r\n", offer);
			Assert.Contains("m=application 9 UDP/DTLS/SCTP webrtc-datachannel\r\n", offer);
			// Expects 32 colon-separated hex bytes, the length of a SHA-256 digest.
			Assert.Matches("a=fingerprint:sha-256 ([0-9A-F]{2}:){31}[0-9A-F]{2}\r\n", offer);
			Assert.NotEmpty(session.ServerIceCandidates);
			Assert.All(session.ServerIceCandidates, c => Assert.True(RTCIceCandidateInit.TryParse(c, out _)));
			// Every candidate string the session holds is replayed once, in the same order.
			Assert.Equal(session.ServerIceCandidates, replayed.Select(c => c.IceCandidate));
			Assert.False(handler.IsOfferRejected(answer, session.SessionId));
			Assert.Equal(SetDescriptionResultEnum.OK, peer.setRemoteDescription(answer));
			// Applying the answer makes the session set the microphone format exactly once, to
			// PCMU.
			Assert.Equal(AudioCodecsEnum.PCMU, Assert.Single(microphone.Chosen).Codec);
		}

		[Fact]
		public void AnAnswerWhoseVideoIsInactiveOrOnlyVp8IsRejectedAndAnAnswerWithoutVideoIsNot()
		{
			var handler = Handler();
			const string head = "v=0\r\no=- 1 2 IN IP4 127.0.0.1\r\ns=-\r\nt=0 0\r\n";
			const string audio = "m=audio 9 UDP/TLS/RTP/SAVPF 0\r\na=rtpmap:0 PCMU/8000\r\n";

			// A video section marked inactive is rejected even when audio is present.
			Assert.True(handler.IsOfferRejected(Answer(head + "m=video 9 UDP/TLS/RTP/SAVPF 101\r\na=inactive\r\n" + audio), Guid.Empty));
			// Video that offers only VP8 is rejected.
			Assert.True(handler.IsOfferRejected(Answer(head + "m=video 9 UDP/TLS/RTP/SAVPF 105\r\na=rtpmap:105 VP8/90000\r\n"), Guid.Empty));
			// H264 video that the browser receives is accepted.
			Assert.False(handler.IsOfferRejected(Answer(head + "m=video 9 UDP/TLS/RTP/SAVPF 101\r\na=rtpmap:101 H264/90000\r\na=recvonly\r\n" + audio), Guid.Empty));
			// An attribute belongs to the m-section before it, so this a=inactive applies to
			// audio. With no video section at all, the answer is not rejected.
			Assert.False(handler.IsOfferRejected(Answer(head + audio + "a=inactive\r\n"), Guid.Empty));
		}
	}
}
