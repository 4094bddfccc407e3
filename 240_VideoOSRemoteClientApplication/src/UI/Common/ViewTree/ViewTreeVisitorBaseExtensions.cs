/*
 * Visits a node sequence in order, awaiting each node's Accept before the next, and stops before
 * the next node once the visitor sets IsCompleted.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VideoOS.RemoteClient.Application.UI.Common.ViewTree
{
    public static class ViewTreeVisitorBaseExtensions
    {
        public static async Task Accept(this IEnumerable<TreeNodeBase> @this, ViewTreeVisitorBase visitor)
        {
            foreach (var v in @this)
            {
                if (visitor.IsCompleted)
                {
                    break;
                }

                await v.Accept(visitor);
            }
        }
    }
}
