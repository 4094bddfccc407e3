using System;

namespace VideoOS.RemoteClient.Application
{
    /// <summary>
    /// A version number with the revision letter that the client shows after major and minor (revision 1 is "a").
    /// </summary>
    public class VersionEx
    {
        public VersionEx(System.Version binaryVersion)
        {
            BinaryVersion = binaryVersion;
        }

        public System.Version BinaryVersion { get; }

        public int Major => BinaryVersion.Major;

        public int Minor => BinaryVersion.Minor;

        public int Revision => BinaryVersion.Revision;

        public string RevisionLetter => new string(Convert.ToChar(Revision + 96), 1);

        public string Version => BinaryVersion.ToString();

        public override string ToString()
        {
            return Version;
        }
    }
}
