#pragma warning disable 1591

using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Administration.AddIn
{
    using System.Windows.Forms;
    using Common.Controls;

    /// <summary>
    /// DialogBookmark
    /// </summary>
    public partial class DialogBookmark : VideoOS.Common.Controls.HelpForm
    {
    }
}
#pragma warning restore 1591
