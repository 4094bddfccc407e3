/*
 * Shared logic for moving the selected view item one step in a direction inside a views-tab
 * workroom. Each of the four direction actions calls it with its own direction.
 */
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ViewLayouts;

namespace VideoOS.RemoteClient.Application.Actions
{
    public abstract class MoveViewItemSelectionActionBase : ActionBase
    {
        public MoveViewItemSelectionActionBase()
        {
        }

        public void MoveViewItemSelection(ViewLayoutBase.DirectionType direction)
        {
            if (!IsReady)
                return;

            // Only views-tab workrooms take part. Any other workroom, or one with no selected
            // view, is left unchanged.
            if (!(SelectedWorkroom is ViewsTabWorkroom))
                return;

            IWorkroomViewSelector viewSelector = SelectedWorkroom.ViewSelector;

            if (viewSelector.SelectedView == null)
                return;

            // if no view item selected we select the first view item
            if (viewSelector.SelectedViewItem == null)
            {
                foreach (ViewItemBase viewItem in viewSelector.SelectedView.ViewItems)
                {
                    // Each item is offered to SelectViewItemAction together with the selected
                    // window's number, and the loop stops at the first item that action reports as
                    // selected. If none is accepted, nothing gets selected.
                    int windowNumber = GetGlobalSelectedWindowManager.WindowNumber;

                    bool selected = (bool)ActionsManager.Invoke(typeof(SelectViewItemAction), new object[] { viewItem, windowNumber });
                    if (selected)
                        return;
                }
            }
            else
            {
                // determine the view cell 
                int selectedViewItemCellIndex = 0;
                // If the selected item is not found in the view's list, the index stays 0 and the
                // search starts from the first cell.
                for (int i = 0; i < viewSelector.SelectedView.ViewItems.Count; ++i)
                {
                    if (viewSelector.SelectedView.ViewItems[i] == viewSelector.SelectedViewItem)
                    {
                        selectedViewItemCellIndex = i;
                        break;
                    }
                }

                // get the cells sorted by distance from the selected cell in the given direction
                int[] cellIndexes = ViewLayoutBase.GetViewLayoutCellIndexesSortedByDistance(viewSelector.SelectedView.ViewLayout, selectedViewItemCellIndex, direction);

                // select the next view item
                for (int i = 0; i < cellIndexes.Length; ++i)
                {
                    ViewItemBase viewItem = (ViewItemBase)viewSelector.SelectedView.ViewItems[cellIndexes[i]];

                    // Candidates are tried nearest first, and the first granted selection request
                    // ends the move. If every request is refused, the selection stays where it
                    // was.
                    if (viewSelector.RequestViewItemSelectionChange(viewItem, true, true, true))
                        return;
                }
            }
        }
    }
}
