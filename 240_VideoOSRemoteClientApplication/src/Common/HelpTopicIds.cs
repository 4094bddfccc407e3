namespace VideoOS.RemoteClient.Application
{
    // The help topic ids that the screens of several versions name by holders that stand nowhere. A topic id is the
    // online help's own page number (UI.Help.HelpManager puts it into the help address), so none is made up here: the
    // reporting workspace's id is the one ApplicationController.ShowHelp gives that workspace, and the others open the
    // help's start page (0), as ShowHelp does for a workspace without a topic of its own.

    /// <summary>Help topic ids of the retrieval and access control screens.</summary>
    public static class HelpTopics
    {
        public const int Retrieval = 0;
        public const int VideoOS_RC_AccessControlAddInConfigurationWindow = 0;
    }

    /// <summary>Help topic ids of the reporting and privacy protection screens.</summary>
    public static class HelpTopic
    {
        public const int Reporting = 43;
        public const int PrivacyProtection = 0;
    }

    /// <summary>Help topic ids of the properties panel.</summary>
    public static class HelpIndex
    {
        public const int CameraVideoProperties = 0;
    }
}

namespace VideoOS.RemoteClient.Application.Common
{
    /// <summary>Help topic ids of the offline project screens.</summary>
    public static class HelpTopicId
    {
        public const int ProjectPasswordEdit = 0;
    }
}

namespace VideoOS.RemoteClient.Application.Managers.FileManagers
{
    /// <summary>Help topic ids of the offline file screens.</summary>
    public static class HelpManager
    {
        public const int OFFLINE_ADAPTIVE_VIEW = 0;
    }
}
