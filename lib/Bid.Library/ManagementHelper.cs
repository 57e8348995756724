/*
 * Reads hardware and network identifiers of this machine through WMI, and each property runs its
 * own query on every access.
 */
using System;
using System.Management;

namespace Bid.Library
{
	/// <summary>
	/// Hardware identifiers of this machine (WMI); an identifier that cannot be read is empty.
	/// </summary>
	public class ManagementHelper
	{
		public string CpuID
		{
			get { return Query("SELECT ProcessorId FROM Win32_Processor", "ProcessorId"); }
		}

		public string DiskID
		{
			get { return Query("SELECT SerialNumber FROM Win32_DiskDrive", "SerialNumber"); }
		}

		public string IPAddress
		{
			get { return Query("SELECT IPAddress FROM Win32_NetworkAdapterConfiguration WHERE IPEnabled = TRUE", "IPAddress"); }
		}

		public string MacAddress
		{
			get { return Query("SELECT MACAddress FROM Win32_NetworkAdapterConfiguration WHERE IPEnabled = TRUE", "MACAddress"); }
		}

		/// <summary>
		/// Returns the first usable value across the matching objects. Array properties such as
		/// IPAddress give their first entry, and others give their trimmed text. Null values are
		/// skipped, and any WMI failure or lack of a match gives an empty string.
		/// </summary>
		private static string Query(string wql, string property)
		{
			try
			{
				using (var searcher = new ManagementObjectSearcher(wql))
				{
					foreach (ManagementObject mo in searcher.Get())
					{
						object value = mo[property];
						var values = value as string[];
						if (values != null && values.Length > 0)
							return values[0];
						if (value != null)
							return value.ToString().Trim();
					}
				}
			}
			catch (Exception)
			{
			}
			return string.Empty;
		}
	}
}
