using System.ComponentModel.DataAnnotations;
using System.Web;
using VideoOS.Common.Integration.Communication;

namespace VideoOS.Common.Integration.WebApi.Models.Recorder
{
    /// <summary>
    /// Model used for the automatic sceanner module.
    /// </summary>
    public class AutomaticDiscoveryModel : CommandModelBase
    {
    }
}
