// Stand-in for the maker's lock-rule server: LockService.exe [rules file] [address].
// The address defaults to the one the client reads from App.dll (Braridor.Doc.DataService).
using System;
using System.IO;
using Bid.Library.Configuration;
using Braridor.Doc.DataService.LockServiceReference;

namespace LockService
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            string rulesFile = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LockRule.txt");
            string address = args.Length > 1 ? args[1] : ConfigurationManager.ServerAddress.GetDefaultAddress(BraridorServiceClient.AssemblyKey);
            using (var host = BraridorService.Open(rulesFile, address))
            {
                Console.WriteLine("LockService: " + address + " (Enter to stop)");
                Console.ReadLine();
            }
        }
    }
}
