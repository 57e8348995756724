/*
 * Declares a DataSet with two typed tables: key/value application settings keyed by Key, and
 * server addresses keyed by Assembly and AssemblyOrder together. The constructor creates both
 * tables and adds them to Tables, so reading XML into the set fills them through the typed rows
 * that each table's NewRowFromBuilder creates. Lookups go through the primary keys, and adding a
 * row with a duplicate key is rejected.
 */
using System;
using System.Data;

namespace Bid.Library.Configuration
{
	/// <summary>
	/// The typed DataSet of the configuration file (App.dll beside the program): its application settings
	/// and the addresses of the servers, written by hand in the shape the designer gives.
	/// </summary>
	[Serializable]
	public class dsConfiguration : DataSet
	{
		public dsConfiguration()
		{
			DataSetName = "dsConfiguration";
			AppSettings = new AppSettingsDataTable();
			ServerAddress = new ServerAddressDataTable();
			Tables.Add(AppSettings);
			Tables.Add(ServerAddress);
		}

		public AppSettingsDataTable AppSettings { get; private set; }

		public ServerAddressDataTable ServerAddress { get; private set; }

		public class AppSettingsDataTable : TypedTableBase<AppSettingsRow>
		{
			public AppSettingsDataTable()
			{
				TableName = "AppSettings";
				Columns.Add("Key", typeof(string));
				Columns.Add("Value", typeof(string));
				// Making Key the primary key keeps each setting unique and lets Rows.Find look a
				// setting up by its key.
				PrimaryKey = new[] { Columns["Key"] };
			}

			/// <summary>
			/// CreateInstance lets Clone and Copy build a table of this typed class instead of a
			/// plain DataTable.
			/// </summary>
			protected override DataTable CreateInstance() => new AppSettingsDataTable();

			protected override Type GetRowType() => typeof(AppSettingsRow);

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new AppSettingsRow(builder);
		}

		public class AppSettingsRow : DataRow
		{
			internal AppSettingsRow(DataRowBuilder rb) : base(rb) { }

			public string Key { get => (string)this["Key"]; set => this["Key"] = value; }

			/// <summary>
			/// Value reads a DBNull cell as null through the as-cast, whereas the direct cast in
			/// Key would throw on DBNull.
			/// </summary>
			public string Value { get => this["Value"] as string; set => this["Value"] = value; }
		}

		public class ServerAddressDataTable : TypedTableBase<ServerAddressRow>
		{
			public ServerAddressDataTable()
			{
				TableName = "ServerAddress";
				Columns.Add("Assembly", typeof(string));
				Columns.Add("AssemblyOrder", typeof(int));
				Columns.Add("Address", typeof(string));
				Columns.Add("IpAddress", typeof(string));
				PrimaryKey = new[] { Columns["Assembly"], Columns["AssemblyOrder"] };
			}

			public ServerAddressRow FindByAssemblyAssemblyOrder(string Assembly, int AssemblyOrder)
			{
				// Rows.Find returns null when no row has this pair, so the cast yields null
				// instead of throwing.
				return (ServerAddressRow)Rows.Find(new object[] { Assembly, AssemblyOrder });
			}

			protected override DataTable CreateInstance() => new ServerAddressDataTable();

			protected override Type GetRowType() => typeof(ServerAddressRow);

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new ServerAddressRow(builder);
		}

		public class ServerAddressRow : DataRow
		{
			internal ServerAddressRow(DataRowBuilder rb) : base(rb) { }

			public string Address { get => this["Address"] as string; set => this["Address"] = value; }

			public string IpAddress { get => this["IpAddress"] as string; set => this["IpAddress"] = value; }
		}
	}
}
