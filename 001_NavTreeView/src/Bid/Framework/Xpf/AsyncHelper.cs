using System;
using System.Threading.Tasks;
using System.Windows.Threading;
using Bid.Library;

namespace Bid.Framework.Xpf
{
    /// <summary>
    /// Runs background work without any busy display.
    /// </summary>
    public static class AsyncHelper
    {
        /// <summary>
        /// Runs the worker on a pool thread, then calls completed on the caller's dispatcher with
        /// the worker's Status and Exception set.
        /// </summary>
        public static void RunAsync(AsyncWorker worker, Action<AsyncWorker> completed)
        {
            Dispatcher dispatcher = Dispatcher.CurrentDispatcher;
            Task.Run(() =>
            {
                worker.Run();
                dispatcher.BeginInvoke(new Action(() => completed(worker)));
            });
        }
    }
}
