namespace Bid.Library.Configuration {


    public class ClientConstants {

        public static readonly string ClientId = Properties.Resources.ClientId;

        public static readonly string ClientSecret = Properties.Resources.ClientSecret;

    }
}
