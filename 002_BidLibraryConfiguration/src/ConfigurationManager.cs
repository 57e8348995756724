/*
 * On first use, loads the configuration dataset from App.dll in the application base directory and
 * exposes its key/value settings and its server address table. ReadXml refills the shared dataset
 * and rebuilds both properties. WriteXml saves that same dataset, so IP changes made through
 * ServerAddress are what get written.
 */
using System;
using System.IO;
using System.Collections.Specialized;

namespace Bid.Library.Configuration
{
	public class ConfigurationManager
	{
		public static NameValueCollection AppSettings
		{
			get;
			private set;
		}

		public static ServerAddress ServerAddress
		{
			get;
			private set;
		}

		static ConfigurationManager()
		{
			xmlPath = Path.Combine (AppDomain.CurrentDomain.BaseDirectory, "App.dll");
			ds = new dsConfiguration ();
			ReadXml ();
		}

		public static void ReadXml()
		{
			// If the file is missing, nothing is loaded, and AppSettings and ServerAddress stay
			// null.
			if (File.Exists (xmlPath))
				ReadXml (xmlPath);
		}

		public static void ReadXml(string filePath)
		{
			// Clearing first keeps rows from an earlier read from mixing with the new file's rows.
			ds.Clear ();
			ds.ReadXml (filePath);

			AppSettings = new NameValueCollection ();
			foreach (dsConfiguration.AppSettingsRow item in ds.AppSettings) {
				AppSettings.Add(item.Key, item.Value);
			}
			ServerAddress = new ServerAddress (ds);
		}

		public static void WriteXml()
		{
			// Writes only over a file that already exists; it never creates one.
			if (File.Exists (xmlPath))
				WriteXml (xmlPath);
		}

		public static void WriteXml(string filePath)
		{
			ds.WriteXml (filePath);
		}

		private static string xmlPath;
		private static dsConfiguration ds;
	}
}
