using System.Runtime.CompilerServices;

// The tests combine search results as the plug-in's results preprocessor does, through its internal combiner.
[assembly: InternalsVisibleTo("VideoOS.Tests")]
