using System;
using System.IO;

namespace Bid.Library
{
	/// <summary>
	/// Temporary files and folders of the program.
	/// </summary>
	public static class CacheHelper
	{
		/// <summary>
		/// The cache folder, made on first use.
		/// </summary>
		public static string CacheFolder
		{
			get
			{
				string folder = Path.Combine(Path.GetTempPath(), "Braridor.Doc", "Cache");
				Directory.CreateDirectory(folder);
				return folder;
			}
		}

		/// <summary>
		/// A new path in the cache folder; nothing is made at it, so callers use it as a file or a folder.
		/// </summary>
		public static string GetTempFilePath()
		{
			return Path.Combine(CacheFolder, Guid.NewGuid().ToString("N"));
		}
	}
}
