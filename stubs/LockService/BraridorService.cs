// Stand-in for the maker's lock-rule server (the service behind LockServiceReference): answers
// GetLockRule with the chapter names of a rules file, one name a line.
using System;
using System.IO;
using System.Linq;
using System.ServiceModel;
using Braridor.Doc.DataService.LockServiceReference;

namespace LockService
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class BraridorService : IBraridorService
    {
        private readonly string rulesFile;

        public BraridorService(string rulesFile)
        {
            this.rulesFile = rulesFile;
        }

        public LockRule GetLockRule()
        {
            if (!File.Exists(rulesFile))
                return null;
            return new LockRule
            {
                Chapters = File.ReadAllLines(rulesFile).Select(l => l.Trim()).Where(l => l != "").ToList()
            };
        }

        /// <summary>
        /// 在 address 上提供服务（地址后加服务名，绑定同客户端）。
        /// </summary>
        public static ServiceHost Open(string rulesFile, string address)
        {
            var host = new ServiceHost(new BraridorService(rulesFile), new Uri(address));
            host.AddServiceEndpoint(typeof(IBraridorService), Bid.Library.Configuration.BindingManager.DefaultBinding, BraridorServiceClient.ServiceName);
            host.Open();
            return host;
        }
    }
}
