using System.Runtime.CompilerServices;

// The tests fill the alarm list with its rows and filter settings.
[assembly: InternalsVisibleTo("VideoOS.Tests")]
