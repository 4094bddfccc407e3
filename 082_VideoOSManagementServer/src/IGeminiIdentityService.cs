using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Interface to Gemini Identity Service.
    /// </summary>
    public interface IGeminiIdentityService
    {
        /// <summary>
        /// Syncronize Windows group. Updates users in the Windows group belonging to the forced synchronized windows group.
        /// Local windows domain users are also updated as members of the forced synchronized windows group belonging to 
        /// the local windows authentication domain.
        /// </summary>
        /// <param name="identity">Windows group identity.</param>
        void SynchronizeWindowsGroup(Identity identity);
    }
}
