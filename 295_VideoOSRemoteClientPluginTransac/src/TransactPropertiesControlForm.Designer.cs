#region
using System.ComponentModel;
using System.Resources;
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.Data.ContentTypes;

#endregion

namespace VideoOS.RemoteClient.Plugin.Transact.Base
{
    partial class TransactPropertiesControlForm
    {
        /// <summary>
        /// Required code for Windows Form Programmer
        /// </summary>
        private System.ComponentModel.Container components = null;

    }
}
