/*
 * Declares MsiGetProductInfo, which reads a property of an installed product into valueBuf. len
 * passes the buffer size in characters in and the value's length out.
 */
using System.Text;

namespace VideoOS.Installer.Manager
{
    internal static class PrevInstallationHelperInvoke
    {
        [System.Runtime.InteropServices.DllImport("msi.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        internal static extern int MsiGetProductInfo(string product, string property, [System.Runtime.InteropServices.Out] System.Text.StringBuilder valueBuf, ref int len);
    }
}
