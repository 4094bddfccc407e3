using System.Runtime.CompilerServices;

// The tests hand retrieval tasks of their own to RetrievalTask (its server task is internal).
[assembly: InternalsVisibleTo("VideoOS.Tests")]
