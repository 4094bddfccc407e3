using VideoOS.Platform.Live;
using System.Windows.Forms;
using System.ServiceModel;
using VideoOS.Platform.Util;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.Data;

namespace VideoOS.Platform
{    
}
