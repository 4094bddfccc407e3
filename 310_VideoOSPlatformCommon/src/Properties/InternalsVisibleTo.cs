using System.Runtime.CompilerServices;

// The SDK (311) plays audio through the audio player component and its event arguments, and keeps manual
// tokens in the manual token cache.
[assembly: InternalsVisibleTo("VideoOS.Platform.SDK")]
