/*
 * Names the two kinds of masking a privacy mask method applies.
 */
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace VideoOS.Management.Common
{
    public enum MaskType
    {
        Solid,
        Blurring,
    }
}
