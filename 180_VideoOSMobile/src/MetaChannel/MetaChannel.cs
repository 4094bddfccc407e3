/*
 * Declares MetaChannel, an internal class with no members, fields or behavior.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;

namespace VideoOS.Mobile.MetaChannel
{
    class MetaChannel
    {
    }
}
