using System;

namespace Bid.Library
{
	public enum AsyncWorkerStatus
	{
		Waiting,
		Running,
		Completed,
		Faulted
	}

	/// <summary>
	/// A piece of background work. A runner calls Run on a worker thread and reads Status and
	/// Exception when it is done.
	/// </summary>
	public class AsyncWorker
	{
		public AsyncWorker()
		{
		}

		public AsyncWorker(Action async)
		{
			Async = async;
		}

		public Action Async { get; set; }

		public AsyncWorkerStatus Status { get; set; }

		public Exception Exception { get; set; }

		/// <summary>
		/// Runs the work on the calling thread; an exception it throws is kept and sets Faulted.
		/// </summary>
		public void Run()
		{
			Status = AsyncWorkerStatus.Running;
			Exception = null;
			try
			{
				Execute();
				Status = AsyncWorkerStatus.Completed;
			}
			catch (Exception ex)
			{
				Exception = ex;
				Status = AsyncWorkerStatus.Faulted;
			}
		}

		protected virtual void Execute()
		{
			if (Async != null)
				Async();
		}
	}

	public class AsyncReturnWorker<T> : AsyncWorker
	{
		public new Func<T> Async { get; set; }

		public T Content { get; set; }

		protected override void Execute()
		{
			Content = Async();
		}
	}
}
