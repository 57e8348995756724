using System;
using System.Threading;
using System.Windows;
using Bid.Library;
using BusyIndicatorCtrl;

namespace Bid.Controls.Xpf
{
    /// <summary>
    /// Hosts a module page (its Content). RunAsync runs a worker on a pool thread while the busy layer
    /// with the LoadingAdornerContent text covers the page and keeps input from it; then it removes the
    /// layer and calls the callback on the UI thread with the worker's Status, result and Exception.
    /// </summary>
    public class BidModuleControl : BusyIndicator
    {
        private int running;

        static BidModuleControl()
        {
            TextProperty.OverrideMetadata(typeof(BidModuleControl), new PropertyMetadata("正在处理，请稍候..."));
        }

        public BidModuleControl()
        {
            this.LoadingAdornerContent = new LoadingAdorner(this);
        }

        public LoadingAdorner LoadingAdornerContent { get; }

        public void RunAsync(AsyncWorker worker, Action<AsyncWorker> completed)
        {
            Run(worker, () => completed?.Invoke(worker));
        }

        public void RunAsync<T>(AsyncReturnWorker<T> worker, Action<AsyncReturnWorker<T>> completed)
        {
            Run(worker, () => completed?.Invoke(worker));
        }

        private void Run(AsyncWorker worker, Action done)
        {
            this.running++;
            this.IsBusy = true;
            ThreadPool.QueueUserWorkItem(_ =>
            {
                // The worker keeps the status and any exception of its job itself.
                worker.Run();
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (--this.running == 0)
                        this.IsBusy = false;
                    done();
                }));
            });
        }
    }
}
