/*
 * Lists service contracts by full interface name in four groups. Each property is named for the
 * binding kind its group falls under.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Bid.Library.Configuration
{
	public static class HttpBindingSettings
	{
		public static ICollection<string> WSDualHttpBindingServices
		{
			get
			{
				// Each getter builds a new collection, so a caller that adds or removes names
				// changes only its own copy.
				return new Collection<string>{
					"Bid.Evaluation.Interfaces.IChatManager",
					"Bid.Evaluation.Interfaces.IDuplexService",
				};
			}
		}

		public static ICollection<string> WebHttpBindingServices
		{
			get
			{
				return new Collection<string>{
					"Bid.Framework.Interfaces.IUpdateManager",
					"Bid.TradingCenter.Interfaces.IEvaluationDocumentDownloadManager",
					"Bid.FileTransfer.Interfaces.IDocumentDownloadManager",
					"Bid.Announcement.Service.Interfaces.IWebApiService",
				};
			}
		}

		public static ICollection<string> BasicHttpBindingServices
		{
			get
			{
				return new Collection<string>{
					"Bid.VoiceService.Interface.IBidVoiceManager",
					"Bid.Videoconference.Interface.IAnyChatBusiness",
				};
			}
		}

		public static ICollection<string> OnlyTransportWSHttpBindingServices
		{
			get
			{
				return new Collection<string>{
					"Bid.Announcement.Service.Interfaces.ITradingCenterPublicService",
				};
			}
		}
	}
}
