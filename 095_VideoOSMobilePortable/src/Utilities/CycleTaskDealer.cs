/*
 * Holds a list of CycleTaskMember objects and applies one action to each in the order they were
 * added. Starting, signalling to stop and waiting all go through DealWithTasks.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Mobile.Portable.Utilities
{
    public class CycleTaskDealer
    {
        private readonly List<CycleTaskMember> _cycleTasks = new List<CycleTaskMember>();

        public void AddTask(CycleTaskMember task)
        {
            _cycleTasks.Add(task);
        }

        public void DealWithTasks(Action<CycleTaskMember> taskAction)
        {
            foreach (var cycleTask in _cycleTasks)
            {
                taskAction(cycleTask);
            }
        }

        public void StartTasks()
        {
            DealWithTasks(task => { task.StartTask();});
        }

        public void SignalTasksToStop()
        {
            DealWithTasks(task => { task.SignalTaskToStop(); });
        }

        public void WaitTasksToStop(int nTimeoutMs)
        {
            // Tasks are waited on one after another, and each call gets the full nTimeoutMs.
            DealWithTasks(task => { task.WaitTaskToStop(nTimeoutMs, false); });
        }
    }
}
