/*
 * Looks up server addresses in the ServerAddress table of a configuration dataset shared with its
 * creator. It picks rows whose Assembly starts with a given prefix and orders them by
 * AssemblyOrder. Lookups read filtered copies, while UpdateIpAddress edits the shared table in
 * place.
 */
using System;
using System.Linq;

namespace Bid.Library.Configuration
{
	public class ServerAddress
	{
		public ServerAddress(dsConfiguration ds)
		{
			this.ds = ds;
		}

		/// <summary>
		/// Returns the lowest-AssemblyOrder address for the prefix, else the lowest among all rows
		/// (an empty prefix gives LIKE '%'), else an empty string. For example, with rows
		/// ("Bid.Client",2) and ("Bid.Client",1), the prefix "Bid.Client" yields the order-1
		/// address.
		/// </summary>
		public string GetDefaultAddress(string assembly)
		{
			var adt = GetDataByAssembly (assembly);
			foreach (dsConfiguration.ServerAddressRow ar in adt.Select("", "AssemblyOrder"))
				return ar.Address;
            var defadt= GetDataByAssembly ("");
			foreach (dsConfiguration.ServerAddressRow ar in  defadt.Select("", "AssemblyOrder"))
				return ar.Address;
			return string.Empty;
		}

		public dsConfiguration.ServerAddressDataTable GetDataByAssembly(string assembly)
		{
			var _ds = new dsConfiguration ();
			// Single quotes are doubled so the name cannot close the string literal in the filter
			// expression; a null assembly becomes an empty prefix.
			var filterExpression = string.Format ("Assembly LIKE '{0}%'", (assembly ?? string.Empty).Replace ("'", "''"));
			var sortExpression = "AssemblyOrder";
			// Merging the selected rows into a new dataset returns copies, so edits to the result
			// leave the shared table unchanged.
			_ds.Merge (ds.ServerAddress.Select (filterExpression, sortExpression));
			return _ds.ServerAddress;
		}

		public void UpdateIpAddress(string assembly, int assemblyOrder, string ipAddress)
		{
			var _row = ds.ServerAddress.FindByAssemblyAssemblyOrder (assembly, assemblyOrder);

			// An unknown (assembly, order) key is ignored without error.
			if (_row == null) return;
			_row.IpAddress = ipAddress;
		}

		/// <summary>
		/// The constructor replaces this initial empty dataset with the one passed in.
		/// </summary>
		private dsConfiguration ds = new dsConfiguration();
	}
}
