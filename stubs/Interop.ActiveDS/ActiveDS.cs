// Stand-in for the Active Directory Service Interfaces (ADSI) COM interop assembly: the directory
// object interfaces with only the members that are called. The ADSI objects behind them exist only
// on Windows with a directory to ask, so here nothing implements them and a DirectoryEntry's native
// object is never one of them.
using System.Collections;

namespace Interop.ActiveDS
{
    /// <summary>A directory object.</summary>
    public interface IADs
    {
        string Name { get; }
        string Class { get; }
        string ADsPath { get; }
        object Get(string bstrName);
    }

    public interface IADsUser : IADs
    {
        string FullName { get; }
    }

    public interface IADsGroup : IADs
    {
    }

    /// <summary>The members of a group, enumerated as <see cref="IADs"/> objects.</summary>
    public interface IADsMembers : IEnumerable
    {
    }
}
