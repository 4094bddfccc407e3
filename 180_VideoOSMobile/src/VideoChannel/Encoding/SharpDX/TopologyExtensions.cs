/*
 * Extension methods that create a topology node, optionally initialize it, and add it to a
 * topology. The transform and sink variants attach a COM object to the node.
 */
using SharpDX;
using SharpDX.MediaFoundation;

namespace VideoOS.Mobile.VideoChannel.Encoding.SharpDX
{
    public static class TopologyExtensions
    {
        public static void CreateAddNode(this Topology topology, out TopologyNode topologyNode, TopologyType topologyType, System.Action<TopologyNode> initilizer = null)
        {
            MediaFactory.CreateTopologyNode(topologyType, out topologyNode);
            // The initializer runs before AddNode, so the node is fully set up when it joins the
            // topology.
            initilizer?.Invoke(topologyNode);
            topology.AddNode(topologyNode);
        }

        public static void CreateAddNode(this Topology topology, out TopologyNode topologyNode, TopologyType topologyType, ComObject comObject)
        {
            CreateAddNode(topology, out topologyNode, topologyType, node => node.Object = comObject);
        }

        public static void AddTransformNode(this Topology topology, out TopologyNode topologyNode, ComObject transform)
        {
            CreateAddNode(topology, out topologyNode, TopologyType.TransformNode, transform);
        }

        public static void AddSinkNode(this Topology topology, out TopologyNode topologyNode, ComObject sink)
        {
            CreateAddNode(topology, out topologyNode, TopologyType.OutputNode, sink);
            // Marks the node so the sink object is not shut down when the node is removed from the
            // topology.
            topologyNode.Set(TopologyNodeAttributeKeys.NoshutdownOnRemove, 1);
        }
    }
}
