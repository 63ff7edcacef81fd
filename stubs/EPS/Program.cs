// Stand-in for the agent's service process: runs the service stand-in on its own and prints its events.
using System;

namespace CyviVia.ManagementSuite.EPS
{
    static class Program
    {
        /// <summary>
        /// Runs until standard input ends or a line is entered.
        /// </summary>
        static void Main()
        {
            var service = new LDSecSvc();
            service.RealtimeEvent += e => Console.WriteLine("{0:yyyy-MM-dd HH:mm:ss} {1} {2} {3}", e.dateTime, e.action, e.Operation, e.target);
            Console.ReadLine();
        }
    }
}
