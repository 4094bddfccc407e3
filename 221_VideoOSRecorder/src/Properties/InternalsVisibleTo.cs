using System.Runtime.CompilerServices;

// The tests drive the recorder's media database (MediaDb) and its cursors.
[assembly: InternalsVisibleTo("VideoOS.Tests")]

// The service shell (243) shows whether a media database is being repaired (SysTrayState).
[assembly: InternalsVisibleTo("VideoOS.Recorder.Service")]
