// Replaces the warehouse search server: hosts it until the process is stopped.
using System;
using System.IO;
using System.Threading;

namespace VELTEVAN.Warehouse.Server
{
    class Program
    {
        static void Main(string[] args)
        {
            var host = WarehouseSearch.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logsheets.xml"));
            Console.WriteLine("Warehouse server replacement listening at {0}", host.Description.Endpoints[0].Address);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
