/*
 * Binding kinds by name; DefaultBinding comes first, so it is the zero value.
 */
namespace Bid.Library.Configuration
{
	public enum BindingType
	{
		DefaultBinding,
		X509Binding,
		WebHttpBinding,
		WSDualHttpBinding,
		BasicHttpBinding
	}
}
