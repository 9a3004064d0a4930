using System;
using ATMPOSComLib;

namespace ATMPOSExample
{
    // The recorder's part of ATMPOSComLib: listen for ATM/POS bridge messages, optionally keep a
    // bridge connected, and print both events until Enter (or the end of standard input).
    // Usage: ATMPOSExample.exe <listen port> [<bridge address> <bridge port>]
    class Program
    {
        class Sink : IATMPOSBridgeEvent
        {
            public void OnMessageReceived(string ipAddress, int port, string message)
            {
                Console.WriteLine("Message from {0} port {1}: {2}", ipAddress, port, message);
            }

            public void OnConnectStatus(string ipAddress, int status)
            {
                Console.WriteLine("Bridge {0} status {1}", ipAddress, status);
            }
        }

        static void Main(string[] args)
        {
            IATMPOSBridges bridges = new ATMPOSBridges();
            bridges.ATMPOSBridgeSink = new Sink();
            int port = int.Parse(args[0]);
            Console.WriteLine("StartServer({0}): {1}", port, bridges.StartServer(port));
            if (args.Length >= 3)
            {
                Console.WriteLine("Connect({0}, {1}): {2}", args[1], args[2], bridges.Connect(args[1], int.Parse(args[2])));
            }
            Console.WriteLine("Press Enter to stop.");
            Console.ReadLine();
            bridges.StopServer();
            bridges.Reset();
        }
    }
}
