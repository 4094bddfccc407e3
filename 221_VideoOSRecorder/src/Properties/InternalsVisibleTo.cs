using System.Runtime.CompilerServices;

// The tests drive the recorder's media database (MediaDb) and its cursors.
[assembly: InternalsVisibleTo("VideoOS.Tests")]
