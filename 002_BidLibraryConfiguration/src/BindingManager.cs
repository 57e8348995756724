/*
 * Builds the WCF bindings for the client and service endpoints and hands them out by kind through
 * GetBinding, which maps each BindingType value to one static property and falls back to
 * DefaultBinding for any other value. Every binding gets 15-minute open, close, send and receive
 * timeouts. Four properties build their binding on first access and then return that same cached
 * instance, so all callers share it. DefaultBinding alone builds a new instance on every get. The
 * bindings differ in security mode and in how far they raise message-size and XML reader limits.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Xml;

namespace Bid.Library.Configuration
{
	public class BindingManager
	{
		/// <summary>
		/// Holds the last instance built by DefaultBinding; the getter writes it but never reads it
		/// to decide whether to rebuild.
		/// </summary>
		private static WSHttpBinding defaultBinding;
		public static WSHttpBinding DefaultBinding
		{
			get
			{
				// A new binding is made on every call, so changes one caller makes to the returned
				// object reach no later caller.
				var defaultBinding = new WSHttpBinding();
				defaultBinding.MaxReceivedMessageSize = Int32.MaxValue;
				var quotas = new XmlDictionaryReaderQuotas();
				quotas.MaxStringContentLength = Int32.MaxValue;
				quotas.MaxArrayLength = Int32.MaxValue;
				defaultBinding.Security.Mode = SecurityMode.None;
				defaultBinding.ReaderQuotas = quotas;
				// TimeSpan(0,15,0) is hours, minutes, seconds, so each of the four timeouts is 15
				// minutes.
				defaultBinding.CloseTimeout = new TimeSpan(0,15,0);
				defaultBinding.OpenTimeout = new TimeSpan(0,15,0);
				defaultBinding.SendTimeout = new TimeSpan(0,15,0);
				defaultBinding.ReceiveTimeout = new TimeSpan(0,15,0);

				BindingManager.defaultBinding = defaultBinding;

				return BindingManager.defaultBinding;
			}
		}
		private static WSHttpBinding x509Binding;
		public static WSHttpBinding X509Binding
		{
			get
			{
				if (BindingManager.x509Binding == null)
				{
					var x509Binding = new WSHttpBinding();
					x509Binding.MaxReceivedMessageSize = Int32.MaxValue;
					var quotas = new XmlDictionaryReaderQuotas();
					quotas.MaxStringContentLength = Int32.MaxValue;
					quotas.MaxArrayLength = Int32.MaxValue;
					// Uses message-level security, with the client proving itself by an X.509
					// certificate; the size and timeout settings match DefaultBinding.
					x509Binding.Security.Mode = SecurityMode.Message;
					x509Binding.Security.Message.ClientCredentialType = MessageCredentialType.Certificate;
					x509Binding.ReaderQuotas = quotas;
					x509Binding.CloseTimeout = new TimeSpan(0,15,0);
					x509Binding.OpenTimeout = new TimeSpan(0,15,0);
					x509Binding.SendTimeout = new TimeSpan(0,15,0);
					x509Binding.ReceiveTimeout = new TimeSpan(0,15,0);

					BindingManager.x509Binding = x509Binding;
				}
				return BindingManager.x509Binding;
			}
		}
		private static WebHttpBinding webHttpBinding;
		public static WebHttpBinding WebHttpBinding
		{
			get
			{
				if (BindingManager.webHttpBinding == null)
				{
					var webHttpBinding = new WebHttpBinding();
					// Keeps small 65536-byte (64 KB) size limits and streams message bodies
					// instead of buffering them, while its reader quotas are all set to their
					// maxima.
					webHttpBinding.MaxReceivedMessageSize = 65536;
					webHttpBinding.MaxBufferSize = 65536;
					webHttpBinding.MaxBufferPoolSize = 65536;
					webHttpBinding.TransferMode = TransferMode.Streamed;
					webHttpBinding.CloseTimeout = new TimeSpan(0,15,0);
					webHttpBinding.OpenTimeout = new TimeSpan(0,15,0);
					webHttpBinding.SendTimeout = new TimeSpan(0,15,0);
					webHttpBinding.ReceiveTimeout = new TimeSpan(0,15,0);
					webHttpBinding.ReaderQuotas = XmlDictionaryReaderQuotas.Max;

					BindingManager.webHttpBinding = webHttpBinding;
				}
				return BindingManager.webHttpBinding;
			}
		}
		private static WSDualHttpBinding wsDualHttpBinding;
		public static WSDualHttpBinding WSDualHttpBinding
		{
			get
			{
				if (BindingManager.wsDualHttpBinding == null)
				{
					// Only the timeouts change here; size limits and security stay at the
					// WSDualHttpBinding defaults.
					var wsDualHttpBinding = new WSDualHttpBinding();
					wsDualHttpBinding.CloseTimeout = new TimeSpan(0,15,0);
					wsDualHttpBinding.OpenTimeout = new TimeSpan(0,15,0);
					wsDualHttpBinding.SendTimeout = new TimeSpan(0,15,0);
					wsDualHttpBinding.ReceiveTimeout = new TimeSpan(0,15,0);

					BindingManager.wsDualHttpBinding = wsDualHttpBinding;
				}
				return BindingManager.wsDualHttpBinding;
			}
		}
		private static BasicHttpBinding basicHttpBinding;
		public static BasicHttpBinding BasicHttpBinding
		{
			get
			{
				if (BindingManager.basicHttpBinding == null)
				{
					var basicHttpBinding = new BasicHttpBinding();
					basicHttpBinding.MaxReceivedMessageSize = Int32.MaxValue;
					basicHttpBinding.Security.Mode = BasicHttpSecurityMode.None;
					var quotas = new XmlDictionaryReaderQuotas();
					// Lifts all five reader quotas, including depth and name-table size, to
					// Int32.MaxValue; DefaultBinding raises only two of them.
					quotas.MaxDepth = Int32.MaxValue;
					quotas.MaxStringContentLength = Int32.MaxValue;
					quotas.MaxArrayLength = Int32.MaxValue;
					quotas.MaxBytesPerRead = Int32.MaxValue;
					quotas.MaxNameTableCharCount = Int32.MaxValue;
					basicHttpBinding.ReaderQuotas = quotas;
					basicHttpBinding.CloseTimeout = new TimeSpan(0,15,0);
					basicHttpBinding.OpenTimeout = new TimeSpan(0,15,0);
					basicHttpBinding.SendTimeout = new TimeSpan(0,15,0);
					basicHttpBinding.ReceiveTimeout = new TimeSpan(0,15,0);

					BindingManager.basicHttpBinding = basicHttpBinding;
				}
				return BindingManager.basicHttpBinding;
			}
		}

		/// <summary>
		/// Gives the shared cached instance for every kind except DefaultBinding, which returns a
		/// fresh instance, as do unknown enum values.
		/// </summary>
		public static Binding GetBinding(BindingType bindingType)
		{
			switch (bindingType)
			{
				case BindingType.DefaultBinding:
					return BindingManager.DefaultBinding;
				case BindingType.X509Binding:
					return BindingManager.X509Binding;
				case BindingType.WebHttpBinding:
					return BindingManager.WebHttpBinding;
				case BindingType.WSDualHttpBinding:
					return BindingManager.WSDualHttpBinding;
				case BindingType.BasicHttpBinding:
					return BindingManager.BasicHttpBinding;
				default:
					return BindingManager.DefaultBinding;
			}
		}
	}
}
