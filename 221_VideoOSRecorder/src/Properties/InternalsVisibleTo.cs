using System.Runtime.CompilerServices;

// The tests drive the recorder's media database (MediaDb) and its cursors.
[assembly: InternalsVisibleTo("VideoOS.Tests")]

// The service shell (243) shows whether a media database is being repaired (SysTrayState).
[assembly: InternalsVisibleTo("VideoOS.Recorder.Service")]

// The failover service (127) creates the recorder configuration (RecorderConfig) it takes over with, reads the media
// database server configuration as text (DatabaseConfig.ToXmlString) and checks media database tokens (MediaDbTokenValidator).
[assembly: InternalsVisibleTo("VideoOS.Failover.Service")]
