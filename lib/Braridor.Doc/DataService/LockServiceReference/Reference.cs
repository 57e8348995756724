/*
 * A WCF client contract for fetching the lock rule, which lists the chapters that cannot be
 * edited. The data contract's name and namespace and the operation's action URIs must match the
 * service's so that messages map onto these types. BraridorServiceClient resolves its binding and
 * endpoint when it is constructed, so each new client reads the server address currently
 * configured.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using Bid.Library.Configuration;

namespace Braridor.Doc.DataService.LockServiceReference
{
    /// <summary>
    /// 锁定规则：当前范本中不能编制的章节。
    /// </summary>
    [DataContract(Name = "LockRule", Namespace = "http://schemas.datacontract.org/2004/07/Braridor.Doc.DataService")]
    public class LockRule
    {
        [DataMember]
        public List<string> Chapters { get; set; }
    }

    /// <summary>
    /// ConfigurationName ties the contract to a client endpoint section of that name, though the
    /// default constructor passes binding and address directly.
    /// </summary>
    [ServiceContract(ConfigurationName = "LockServiceReference.IBraridorService")]
    public interface IBraridorService
    {
        [OperationContract(Action = "http://tempuri.org/IBraridorService/GetLockRule", ReplyAction = "http://tempuri.org/IBraridorService/GetLockRuleResponse")]
        LockRule GetLockRule();
    }

    /// <summary>
    /// 锁定规则服务的客户端。默认构造时绑定取 BindingManager.DefaultBinding，
    /// 地址取配置文件中 Braridor.Doc.DataService 的服务器地址加上服务名。
    /// </summary>
    public partial class BraridorServiceClient : ClientBase<IBraridorService>, IBraridorService
    {
        public const string AssemblyKey = "Braridor.Doc.DataService";
        public const string ServiceName = "BraridorService.svc";

        public BraridorServiceClient()
            : base(BindingManager.DefaultBinding, new EndpointAddress(GetServiceAddress()))
        {
        }

        public LockRule GetLockRule()
        {
            return base.Channel.GetLockRule();
        }

        public static string GetServiceAddress()
        {
            string address = ConfigurationManager.ServerAddress.GetDefaultAddress(AssemblyKey);
            // Ensures exactly one separator before the service name: an address ending in app gets
            // app/BraridorService.svc, and one already ending in '/' is kept as it is.
            if (!address.EndsWith("/"))
                address += "/";
            return address + ServiceName;
        }
    }
}
