/*
 * Port numbers per service, exposed to COM. CorporateManagement and EnterpriseRecorder share one
 * value, so turning that value back into a name cannot tell them apart.
 */
using System;
using System.Runtime.InteropServices;
namespace Calbevia.AxWrapper {
    [ComVisible(true)]
    [Guid("f6c224c9-d202-47bb-8cce-f8e59841edce")]
    public enum DefaultServicePort : int {

        CorporateManagement = 0x50,
        CorporateRecorder = 7563,
        EnterpriseRecorder = 0x50,
    }
}
