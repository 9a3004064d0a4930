using System;
using System.IO;
using System.ServiceModel;
using System.Xml;
using ConfigurationServiceProxy;

namespace ConfigurationExample
{
    // A configuration tool's part of ConfigurationServiceProxy: print the recorder's configuration
    // (registry branch as RegistryTree XML) from the configuration service of the given host, and
    // write an XML file of that form (with its Options row) back when one is given.
    // Usage: ConfigurationExample.exe <host address> <user> <password> [<xml file to write>]
    class Program
    {
        static int Main(string[] args)
        {
            // The registry branch travels as XML, larger than NetTcp's default quotas allow.
            var binding = new NetTcpBinding(SecurityMode.None) { MaxReceivedMessageSize = 67108864, MaxBufferSize = 67108864, ReaderQuotas = XmlDictionaryReaderQuotas.Max };
            var client = new ConfigurationClient(binding, new EndpointAddress("net.tcp://" + args[0] + ":8742/ConfigurationService"));
            try
            {
                if (args.Length >= 4)
                {
                    client.WritePelvabexRegistryData(File.ReadAllText(args[3]), args[1], args[2], "ConfigurationExample", Environment.MachineName);
                    Console.WriteLine("Written: {0}", args[3]);
                }
                else
                {
                    Console.WriteLine(client.GetPelvabexRegistryData(args[1], args[2], "ConfigurationExample", Environment.MachineName));
                }
                client.Close();
                return 0;
            }
            catch (FaultException<ConfigurationServiceFaultException> fault)
            {
                Console.WriteLine("Refused: {0}", fault.Reason);
                client.Abort();
                return 1;
            }
        }
    }
}
