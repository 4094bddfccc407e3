using System.Collections.Generic;
using VideoOS.EventServer.Communication.AccessControl;
using VideoOS.EventServer.Communication.AccessControl.Client;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.Data;

namespace VideoOS.Mobile.Server.Service.AccessControl
{
    /// <summary>
    /// Filter the access request down to the cameras the user is authorized to see, and only authorized access points
    /// </summary>
    internal interface IAccessControlAccessFilter
    {
        /// <summary>
        /// Keeps only the elements the user may see; the result can be shorter than the input.
        /// </summary>
        IEnumerable<T> Filter<T>(IEnumerable<T> elements) where T : AccessControlElement;
        /// <summary>
        /// Filters a single element; callers should expect the filtered result to differ from the
        /// input.
        /// </summary>
        T Filter<T>(T element) where T : AccessControlElement;
        AccessControlEventLine Filter(AccessControlEventLine line);
        /// <summary>
        /// Batch form of the line filter, applied to each event line in turn.
        /// </summary>
        IEnumerable<AccessControlEventLine> Filter(IEnumerable<AccessControlEventLine> lines);
    }
}
