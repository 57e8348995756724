using System;
using System.IO;
using System.IO.Compression;
using Bid.Library;

namespace Bid.BqFileExt
{
	public static class TbfHelper
	{
		/// <summary>
		/// Extracts the entry of the package to a new GUID-named file in the cache folder and returns
		/// its path, or "" when the package has no such entry.
		/// </summary>
		public static string ExtractNewGuidNameFile(string packagePath, string entryName)
		{
			using (var zip = ZipFile.OpenRead(packagePath))
			{
				var entry = zip.GetEntry(entryName);
				if (entry == null)
					return "";
				string path = Path.Combine(CacheHelper.CacheFolder, Guid.NewGuid().ToString() + Path.GetExtension(entryName));
				entry.ExtractToFile(path);
				return path;
			}
		}
	}
}
