namespace Bid.Library.Configuration.Properties
{
	using System.Globalization;
	using System.Resources;

	/// <summary>The strongly typed class of Resources.resx.</summary>
	internal static class Resources
	{
		private static ResourceManager resourceMan;

		internal static ResourceManager ResourceManager =>
			resourceMan ?? (resourceMan = new ResourceManager("Bid.Library.Configuration.Properties.Resources", typeof(Resources).Assembly));

		internal static CultureInfo Culture { get; set; }

		internal static string ClientId => ResourceManager.GetString("ClientId", Culture);

		internal static string ClientSecret => ResourceManager.GetString("ClientSecret", Culture);
	}
}
