/*
 * Supplies the failover service's name, read through OemResourceReaderBase under the key
 * "FailoverServiceName" with the folder locator passed to the constructor.
 */
using VideoOS.Utilities.OemResource;

namespace VideoOS.DataCollector.Oem
{
    public interface IFailoverServerResources
    {
        string FailoverServiceName { get; }
    }

    public class FailoverServerResources : OemResourceReaderBase, IFailoverServerResources
    {
        public FailoverServerResources(IResourcesFolderLocator resourcesFolderLocator) : base(resourcesFolderLocator)
        {
        }

        public string FailoverServiceName
        {
            get
            {
                return GetResourceString("FailoverServiceName");
            }
        }
    }
}
