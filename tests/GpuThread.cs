using System;
using System.Collections.Concurrent;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace Tests
{
    /// <summary>
    /// MonoGame accepts graphics calls only on the thread that made the device, so the game, its
    /// device and every texture call of the tests run on this one thread. A second game in the
    /// same process crashes it, so the first call starts the one game that all tests share.
    /// </summary>
    static class GpuThread
    {
        private static readonly BlockingCollection<Action> GPU_QUEUE = new BlockingCollection<Action>();
        private static Thread _mGpuThread;

        public static void Run(Action action)
        {
            lock (GPU_QUEUE)
            {
                if (_mGpuThread == null)
                {
                    _mGpuThread = new Thread(() =>
                    {
                        foreach (Action queued in GPU_QUEUE.GetConsumingEnumerable())
                        {
                            queued();
                        }
                    });
                    _mGpuThread.IsBackground = true;
                    _mGpuThread.Start();
                    GPU_QUEUE.Add(GameRunner.Start);
                }
            }
            ExceptionDispatchInfo error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                GPU_QUEUE.Add(() =>
                {
                    try
                    {
                        action();
                    }
                    catch (Exception e)
                    {
                        error = ExceptionDispatchInfo.Capture(e);
                    }
                    done.Set();
                });
                done.Wait();
            }
            if (error != null)
            {
                error.Throw();
            }
        }
    }
}
