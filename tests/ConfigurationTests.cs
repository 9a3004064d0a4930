using System;
using System.Data;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Xml;
using System.Xml.Serialization;
using ConfigurationServiceProxy;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    // The configuration service (hosted on 8742) through its client library, as a configuration tool
    // uses it. It reads and writes Mono's registry, which the test run keeps in a folder of its own
    // (MONO_REGISTRY_PATH from tests/test.runsettings).
    [Collection("Host")]
    public class ConfigurationTests : IDisposable
    {
        const string Root = @"SOFTWARE\Ixdalin Security Systems\Ixdalin Recording Station";
        readonly ConfigurationClient client;

        public ConfigurationTests()
        {
            Assert.False(string.IsNullOrEmpty(Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH")), "MONO_REGISTRY_PATH is not set");
            // The registry branch travels as XML, larger than NetTcp's default quotas allow.
            var binding = new NetTcpBinding(SecurityMode.None) { MaxReceivedMessageSize = 67108864, MaxBufferSize = 67108864, ReaderQuotas = XmlDictionaryReaderQuotas.Max };
            client = new ConfigurationClient(binding, new EndpointAddress("net.tcp://127.0.0.1:8742/ConfigurationService"));
        }

        public void Dispose()
        {
            client.Close();
        }

        [Fact]
        public void GetReturnsTheRecorderKeyWithKindsAndRefusesWrongCredentials()
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(Root + @"\8.8\Database"))
            {
                key.SetValue("Server", "127.0.0.1", RegistryValueKind.String);
                key.SetValue("Port", 5432, RegistryValueKind.DWord);
            }
            DataSet tree = Get();
            Assert.EndsWith(Root, (string)tree.Tables["RegKey"].Select("[Parent] is null").Single()["Name"], StringComparison.OrdinalIgnoreCase);
            DataRow[] values = Values(tree, @"\8.8\Database");
            Assert.Contains(values, v => (string)v["Name"] == "Server" && "127.0.0.1".Equals(v["Value"]) && Kind(v) == RegistryValueKind.String);
            Assert.Contains(values, v => (string)v["Name"] == "Port" && 5432.Equals(v["Value"]) && Kind(v) == RegistryValueKind.DWord);

            var fault = Assert.Throws<FaultException<ConfigurationServiceFaultException>>(() => client.GetPelvabexRegistryData("PelvaBexService", "wrong", "ConfigurationTests", Environment.MachineName));
            Assert.Equal("User has no permission to get data!", fault.Reason.ToString());
        }

        [Fact]
        public void WriteReplacesTheListedKeysAndAsksForTheOptionsRestarts()
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(Root + @"\8.8\Jobs"))
            {
                key.SetValue("Interval", "10");
            }
            DataSet tree = Get();
            Values(tree, @"\8.8\Jobs").Single(v => (string)v["Name"] == "Interval")["Value"] = "20";
            tree.Tables["Options"].Rows.Add(true, true, true);
            Registry.LocalMachine.CreateSubKey(Root + @"\8.8\Jobs\Stale").Close();
            int before = Recorder.Device.Requests.Length;

            Write(tree);
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(Root + @"\8.8\Jobs"))
            {
                Assert.Equal("20", key.GetValue("Interval"));
                Assert.Empty(key.GetSubKeyNames());
            }
            Assert.Equal(new[] { "Fire_OnReset(JobServer.exe)", "ResetArchiveList()", "Fire_OnReset(DBServer.exe)" }, Recorder.Device.Requests.Skip(before));

            var fault = Assert.Throws<FaultException<ConfigurationServiceFaultException>>(() => client.WritePelvabexRegistryData("<DataSet>", "PelvaBexService", "service", "ConfigurationTests", Environment.MachineName));
            Assert.Contains("XML", fault.Reason.ToString());
        }

        // An expandable string is read and copied without expanding it; with no Options row the
        // write succeeds and restarts nothing.
        [Fact]
        public void ExpandableStringKeepsItsTextThroughReadAndWrite()
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(Root + @"\8.8\Drives"))
            {
                key.SetValue("Export", @"%HOME%\Export", RegistryValueKind.ExpandString);
            }
            DataSet tree = Get();
            DataRow export = Values(tree, @"\8.8\Drives").Single(v => (string)v["Name"] == "Export");
            Assert.Equal(@"%HOME%\Export", export["Value"]);
            Assert.Equal(RegistryValueKind.ExpandString, Kind(export));
            int before = Recorder.Device.Requests.Length;

            Write(tree);
            Assert.Equal(before, Recorder.Device.Requests.Length);
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(Root + @"\8.8\Drives"))
            {
                Assert.Equal(@"%HOME%\Export", key.GetValue("Export", null, RegistryValueOptions.DoNotExpandEnvironmentNames));
                Assert.Equal(RegistryValueKind.ExpandString, key.GetValueKind("Export"));
            }
        }

        DataSet Get()
        {
            string xml = client.GetPelvabexRegistryData("PelvaBexService", "service", "ConfigurationTests", Environment.MachineName);
            return (DataSet)new XmlSerializer(typeof(DataSet)).Deserialize(new StringReader(xml));
        }

        void Write(DataSet tree)
        {
            var xml = new StringWriter();
            new XmlSerializer(typeof(DataSet)).Serialize(xml, tree);
            client.WritePelvabexRegistryData(xml.ToString(), "PelvaBexService", "service", "ConfigurationTests", Environment.MachineName);
        }

        // The kind arrives as its number.
        static RegistryValueKind Kind(DataRow value)
        {
            return (RegistryValueKind)Convert.ToInt32(value["Kind"]);
        }

        static DataRow[] Values(DataSet tree, string keyEnd)
        {
            DataRow key = tree.Tables["RegKey"].Select().Single(k => ((string)k["Name"]).EndsWith(keyEnd, StringComparison.OrdinalIgnoreCase));
            return tree.Tables["RegValue"].Select("Key = " + key["Id"]);
        }
    }
}
