using System.Threading.Tasks;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.UI.Search;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.UI.Common.ViewTree
{
    /// <summary>
    /// Represent a 'Camera' on TreeView and relevant content
    /// </summary>
    public class CameraNode : TreeNodeBase
    {
        private readonly Camera _camera;
        internal CameraNode(TreeViewModel parentTree, ITreeNodeFactory factory, Camera camera, string name)
            : base(parentTree, factory, name, false)
        {
            _camera = camera;
            // Only the search tree's factory sets a camera icon; other factories leave the node
            // with its default icon.
            if (factory is SearchTreeNodeFactory sf)
            {
                sf.SetCameraNodeIcon(this, _camera);
            }
        }

        /// <summary>
        /// Getter for current Camera object which is being represented by current TreeView node.
        /// </summary>
        public Camera Camera => _camera;

        /// <inheritdoc />
        public override async Task Accept(ViewTreeVisitorBase visitor)
        {
             await visitor.Visit(this);
        }
    }
}
