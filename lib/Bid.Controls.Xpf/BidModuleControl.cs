using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Bid.Library;

namespace Bid.Controls.Xpf
{
    /// <summary>
    /// Hosts a module page (its Content). RunAsync runs a worker on a pool thread while a loading layer
    /// with LoadingAdornerContent covers the page and keeps input from it; then it removes the layer and
    /// calls the callback on the UI thread with the worker's Status, result and Exception.
    /// </summary>
    public class BidModuleControl : ContentControl
    {
        private static readonly DependencyPropertyKey IsLoadingPropertyKey =
            DependencyProperty.RegisterReadOnly("IsLoading", typeof(bool), typeof(BidModuleControl), new PropertyMetadata(false));

        public static readonly DependencyProperty IsLoadingProperty = IsLoadingPropertyKey.DependencyProperty;

        private int running;

        public BidModuleControl()
        {
            this.LoadingAdornerContent = new LoadingAdorner();
            this.Focusable = false;
            this.HorizontalContentAlignment = HorizontalAlignment.Stretch;
            this.VerticalContentAlignment = VerticalAlignment.Stretch;
            this.Template = CreateTemplate();
        }

        /// <summary>True while a worker started by RunAsync runs.</summary>
        public bool IsLoading
        {
            get { return (bool)GetValue(IsLoadingProperty); }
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
            SetValue(IsLoadingPropertyKey, true);
            ThreadPool.QueueUserWorkItem(_ =>
            {
                // The worker keeps the status and any exception of its job itself.
                worker.Run();
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (--this.running == 0)
                        SetValue(IsLoadingPropertyKey, false);
                    done();
                }));
            });
        }

        private static ControlTemplate CreateTemplate()
        {
            var root = new FrameworkElementFactory(typeof(Grid));
            root.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));

            var layer = new FrameworkElementFactory(typeof(Border));
            layer.SetValue(Border.BackgroundProperty, new SolidColorBrush(Color.FromArgb(0x80, 0xFF, 0xFF, 0xFF)));
            layer.SetBinding(UIElement.VisibilityProperty, new Binding("IsLoading")
            {
                RelativeSource = RelativeSource.TemplatedParent,
                Converter = new BooleanToVisibilityConverter()
            });
            var box = new FrameworkElementFactory(typeof(ContentPresenter));
            box.SetBinding(ContentPresenter.ContentProperty, new Binding("LoadingAdornerContent") { RelativeSource = RelativeSource.TemplatedParent });
            layer.AppendChild(box);
            root.AppendChild(layer);
            return new ControlTemplate(typeof(BidModuleControl)) { VisualTree = root };
        }
    }
}
