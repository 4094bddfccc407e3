using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("VideoOS.Tests")]
