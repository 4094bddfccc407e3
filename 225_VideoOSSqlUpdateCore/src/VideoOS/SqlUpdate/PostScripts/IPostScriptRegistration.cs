/*
 * Looks up the post-script registered for a given script version.
 */
using System;
using VideoOS.SqlUpdate.Core.Scripts;

namespace VideoOS.SqlUpdate.PostScripts
{
    public interface IPostScriptRegistration
    {
        IPostScript GetPostScript(Version scriptVersion);
    }
}
