/*
 * Disposable help service with an initialization step and display of a topic by internal ID.
 */
using System;

using VideoOS.IM.Plugin.Service.Properties;

namespace VideoOS.IM.Plugin.WPFControls.ManagementClient.Help
{
    internal interface IHelpController : IDisposable
    {
        void Initialize();
        void ShowHelpTopic([NotNull] string internalTopicId);
    }
}
