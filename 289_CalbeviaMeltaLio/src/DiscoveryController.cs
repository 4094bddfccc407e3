/*
 * Supplies a discovery controller whose device discovery hooks do nothing; Clone builds a copy
 * through the base class copy constructor, as the server controller does.
 */
using Infinias.EAC.RuleAction.Discovery;

namespace Calbevia.MeltaLio
{
    public class DiscoveryController : ControllerBase<DiscoveryController>
    {
        public DiscoveryController() { }

        public DiscoveryController(DiscoveryController controller) : base(controller)
        {
        }

        public override object Clone()
        {
            return new DiscoveryController(this);
        }

        public override void BeginDiscoverDevice()
        {
        }

        public override void EndDiscoverDevice()
        {
        }
    }
}
