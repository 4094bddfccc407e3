// Stand-in for SSCM.Interface: the members of the system config manager's interfaces that
// SSCMRegister calls. Nothing implements them here (see SSCM.Interface.Retriever).
using System.Collections.Generic;

namespace SSCM.Interface
{
    public interface ISSCMResult1_0
    {
        bool Success { get; }

        string ErrorDescription { get; }

        string CommandId { get; }

        /// <summary>The folder that the files of an added element are copied to.</summary>
        string Path { get; }
    }

    public interface ISSCM_1_0
    {
        ISSCMResult1_0 StartSuppress();

        ISSCMResult1_0 ActionDone(string commandId, string result);

        ISSCMResult1_0 StartAddElement(string referencedFile, string id, string product, string group, string version, string language,
            Dictionary<string, string> groupLabels, Dictionary<string, string> versionLabels, Dictionary<string, string> productLabels, bool showWithAllLanguages);

        ISSCMResult1_0 StartRemoveElement(string referencedFile, string group, string version, string language);

        ISSCMResult1_0 StartAddSystem(string downloadPagePath, string name);

        ISSCMResult1_0 StartRemoveSystem(string name);
    }

    public interface ISSCM_1_1 : ISSCM_1_0
    {
        ISSCMResult1_0 StartAddElement(string referencedFile, string id, string product, string pages, string group, string version, string language,
            Dictionary<string, string> groupLabels, Dictionary<string, string> versionLabels, Dictionary<string, string> productLabels,
            Dictionary<string, string> groupDescriptionLabels, bool showWithAllLanguages);

        ISSCMResult1_0 StartAddSystem(string id, string downloadPagePath, string name);

        ISSCMResult1_0 StartAddPage(string systemName, string name, string fileName, string downloadPagePath, Dictionary<string, string> titles, string pageName);

        ISSCMResult1_0 StartRemovePage(string systemName, string name);
    }
}
