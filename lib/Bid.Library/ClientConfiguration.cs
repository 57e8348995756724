using System;
using System.IO;

namespace Bid.Library
{
	public static class ClientConfiguration
	{
		/// <summary>
		/// The per-user data folder of the program (recent files, system file list), made on first use.
		/// </summary>
		public static string AppFolder_Data
		{
			get
			{
				string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Braridor.Doc", "Data");
				Directory.CreateDirectory(folder);
				return folder;
			}
		}
	}
}
