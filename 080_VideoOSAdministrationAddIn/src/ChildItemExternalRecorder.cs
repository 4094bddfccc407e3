using System.Windows.Forms;
using VideoOS.Administration.AddIn.RecorderAddIn.MediaStorage;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Rule;
using VideoOS.Vms.Utilities.Oem;
using Timer = System.Threading.Timer;

namespace VideoOS.Administration.AddIn
{
}
