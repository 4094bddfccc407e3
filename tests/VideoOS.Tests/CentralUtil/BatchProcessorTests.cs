/*
 * Checks BatchProcessor by queuing five items before Start, with a 20 ms time span and a maximum
 * batch size of two. Its handler refuses the first batch it is given. The handler records every
 * batch under a lock, because it may run on the processor's thread while the test thread reads the
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using VideoOS.Central.Util;
using Xunit;

namespace VideoOS.Tests.CentralUtil
{
    public class BatchProcessorTests
    {
        [Fact]
        public void QueuedItemsAreHandedOnInBatchesOfAtMostTheMaximumAndARefusedBatchIsRetried()
        {
            var batches = new List<int[]>();
            var allHandled = new ManualResetEventSlim();
            var refusedOnce = false;
            using (var processor = new BatchProcessor<int>(items =>
            {
                var batch = items.ToArray();
                lock (batches)
                {
                    batches.Add(batch);
                    // Returning false once makes the processor hand those items over again. The
                    // first batch is left out of the sum below, so the test completes only when
                    // all five items have appeared in accepted batches.
                    if (!refusedOnce)
                    {
                        refusedOnce = true;
                        return false;
                    }
                    if (batches.Skip(1).Sum(b => b.Length) == 5)
                    {
                        allHandled.Set();
                    }
                    return true;
                }
            }, TimeSpan.FromMilliseconds(20), 2))
            {
                for (var item = 1; item <= 5; item++)
                {
                    processor.Enqueue(item);
                }
                processor.Start();

                Assert.True(allHandled.Wait(TimeSpan.FromSeconds(10)));
            }

            lock (batches)
            {
                Assert.All(batches, batch => Assert.InRange(batch.Length, 1, 2));
                Assert.Equal(new[] { 1, 2 }, batches[0]);
                Assert.Equal(new[] { 1, 2, 3, 4, 5 }, batches.Skip(1).SelectMany(b => b).OrderBy(i => i));
            }
        }
    }
}
