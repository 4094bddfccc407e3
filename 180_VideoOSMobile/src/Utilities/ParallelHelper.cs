/*
 * Runs actions concurrently with Parallel.Invoke, which blocks until all of them finish, after
 * wrapping each in ExceptionHelper.CallCatched. BatchInvokeCatched splits the actions with
 * Partition(batchCount) and runs each chunk this way, one chunk after another.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Utilities
{
    public static class ParallelHelper
    {
        public static void InvokeCatched(params Action[] actions)
        {
            var actionArray = actions
                .Select(
                    action =>
                    new Action(
                    delegate
                    {
                        Portable.Utilities.ExceptionHelper.CallCatched(action);
                    })).ToArray();

            Parallel.Invoke(actionArray);

        }

        public static void BatchInvokeCatched(int batchCount, params Action[] actions)
        {
            foreach (var actionsChunk in actions.Partition(batchCount))
            {
                InvokeCatched(actionsChunk);
            }
        }
    }
}
