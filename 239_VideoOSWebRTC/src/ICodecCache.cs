using System;

namespace VideoOS.WebRTC;

/// <summary>
/// Interface for codec cache operations.
/// </summary>
public interface ICodecCache
{
  /// <summary>
  /// Returns a string and also outputs the codec through the out parameter.
  /// </summary>
  string GetCodec(Guid cameraId, out string codec);
  /// <summary>
  /// Takes the expected old codec, so the update can depend on the current value.
  /// </summary>
  bool UpdateCodec(Guid cameraId, string newCodec, string oldCodec);
  void AddCodec(Guid cameraId, string Codec);
  bool ContainsKey(Guid cameraId);
}
