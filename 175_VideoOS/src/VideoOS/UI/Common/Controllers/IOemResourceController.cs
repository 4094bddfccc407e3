using System.Windows.Media;

namespace VideoOS.UI.Common.Controllers
{
    /// <summary>
    /// The OEM resources that components read (240's OemResourceControllerAdapter hands them on).
    /// </summary>
    public interface IOemResourceController
    {
        ImageSource ApplicationIcon { get; }

        string CompanyNameString { get; }
    }
}
