/*
 * Generic class with no members; it declares only the type parameter T.
 */
using System.Windows;

namespace VideoOS.RemoteClient.AccessControl.ViewModel
{
    public class WeakEventProvider<T>
    {
    }
}
