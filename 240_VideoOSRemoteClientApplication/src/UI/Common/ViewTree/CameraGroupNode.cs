using System.Collections.Generic;
using System.Threading.Tasks;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.UI.Common.ViewTree
{
    /// <summary>
    /// Represent a 'CameraGroup' on TreeView and relevant content
    /// </summary>
    public class CameraGroupNode : TreeNodeBase
    {
        private readonly CameraGroup _cameraGroup;
        /// <inheritdoc />
        public CameraGroupNode(TreeViewModel parentTree, ITreeNodeFactory factory, string name, CameraGroup cameraGroup)
            : base(parentTree, factory, name, true)
        {
            _cameraGroup = cameraGroup;
        }

        /// <summary>
        /// Getter for current CameraGroup object which is being represented by current TreeView node.
        /// </summary>
        public CameraGroup CameraGroup => _cameraGroup;

        /// <inheritdoc />
        public override async Task Accept(ViewTreeVisitorBase visitor)
        {
            await visitor.Visit(this);
        }

        /// <inheritdoc />
        protected override IEnumerable<TreeNodeBase> LoadChildrenOverride()
        {
            // Sub-groups are yielded before cameras, so child camera groups always appear above
            // the cameras of this group.
            foreach (CameraGroup c in _cameraGroup.CameraGroups)
            {
                yield return NodeFactory.CreateCameraGroupNode(ParentTree, c);
            }

            foreach (Camera c in _cameraGroup.Cameras)
            {
                // The node caption is the device name of the camera.
                yield return NodeFactory.CreateCameraNode(ParentTree, c, ((Device)c).Name);
            }
        }
    }
}
