/*
 * Contract for paired registration and unregistration of Windows Forms controls.
 */
using System.Windows.Forms;

namespace VideoOS.UI.Common.Controllers
{
    public interface IActiveXHostController
    {
        void Register(Control control);

        void Unregister(Control control);
    }
}
