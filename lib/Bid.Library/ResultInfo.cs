using System;

namespace Bid.Library
{
	/// <summary>
	/// Result of an operation: success, or the exception that made it fail.
	/// </summary>
	public class ResultInfo
	{
		public ResultInfo()
		{
			CompletedSuccessfully = true;
		}

		public ResultInfo(Exception exception)
		{
			Exception = exception;
			CompletedSuccessfully = exception == null;
		}

		public bool CompletedSuccessfully { get; set; }

		public Exception Exception { get; set; }
	}

	public class ResultInfo<T> : ResultInfo
	{
		public ResultInfo(T content)
		{
			Content = content;
		}

		public ResultInfo(Exception exception) : base(exception)
		{
		}

		public T Content { get; set; }
	}
}
