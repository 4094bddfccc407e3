using System.Runtime.InteropServices;
using System.Security.Permissions;

[assembly:ComVisible(false)]
[assembly:SecurityPermission(SecurityAction.RequestMinimum, UnmanagedCode=true)]
