// Stand-in for Infragistics.Win.UltraWinTree.UltraTreeNode: a node of an UltraTree. The admin
// client's navigation items hold the node that shows them; no member of it is called yet.
namespace Infragistics.Win.UltraWinTree
{
    public class UltraTreeNode
    {
    }
}
