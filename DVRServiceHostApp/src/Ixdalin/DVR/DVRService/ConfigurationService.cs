/*
 * Exposes a WCF service that sends a registry branch to clients as XML and writes XML received
 * from them back into the registry. A read first refuses remote clients while a local
 * configuration process is running, then checks the caller's credentials through a COM connection
 * manager, walks the live root recursively into a RegistryTree dataset and serializes it. A write
 * parses the XML into a RegistryTree and mirrors it into a temporary root. It then replaces each
 * listed key under "8.8" in the live root with the temporary copy. Finally it uses the flags in
 * the Options row to fire module resets through a second connection manager logon. Every failure
 * reaches the client as a FaultException carrying ConfigurationServiceFaultException.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Diagnostics;
using System.ServiceModel;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;
using System.Xml;
using Microsoft.Win32;
using Ixdalin.VideoSDKs.DVR.DVRService.ServiceContracts;
using System.Xml.Serialization;
using System.Data;
using RemoteConfigurationAccessService;

namespace Ixdalin.DVR.DVRService
{
    /// <summary>
    /// One service object serves all clients and WCF dispatches its calls one at a time, so the
    /// instance fields are shared by every client.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single,
                        ConcurrencyMode = ConcurrencyMode.Single)]
    public class ConfigurationService : Ixdalin.VideoSDKs.DVR.DVRService.ServiceContracts.IConfiguration
    {
        /// <summary>
        /// Created in the constructor from the runtime type, so log entries are named after the
        /// concrete class.
        /// </summary>
        log4net.ILog _Logger = null;
        /// <summary>
        /// Held while a read walks the live root, and while a write fills the temporary root and
        /// copies it to live, so the two sequences never interleave within this instance.
        /// </summary>
        object _syncRegistry = new object();
        /// <summary>
        /// Sent as the fault reason in place of the readable text, so a client can match on this
        /// fixed token.
        /// </summary>
        string ERROR_CONFIG_ALREADY_OPEN = "ERROR_CONFIG_ALREADY_OPEN";
        /// <summary>
        /// Top-level key names under "8.8" that a write copies from the temporary root to the live
        /// root; keys in the XML that are not listed here reach the temporary root only.
        /// </summary>
        string[] _PelvaBexRegKeys = new string[] {
            "ArchivManagment","ATMPOSBridge","Backup Jobs","Database","DiaryTemp",
            "Ixdalin Recording Station","PelvaBexExplorer","Drives","Error Forwarding","Foyerleser LS23M",
            "GAA","GMA","Grabbers","Hosts","HTMLLayout", "InputGroups","Jobs","Modem","Motion Detection","Netzwerk",
            "OutputGroups","Permission","POS","Quality Macros","SNMP",
            "Tamper Detection","Timer","Triggers","User","VCS","ViCam"
                                            };

        public ConfigurationService()
        {
            _Logger = log4net.LogManager.GetLogger(this.GetType());
        }

        /// <summary>
        /// Picks one of the three roots under HKLM\SOFTWARE that GetRootRegistryKey and
        /// GetRootRegistryKeyWrite open.
        /// </summary>
        public enum RegKeyKind
        {
            LocalData,
            RemoteData,
            Temporary
        }

        /// <summary>
        /// Returns the live root as DataSet XML. The open-configuration check runs before the
        /// credential check, so a remote client with valid credentials still gets the token fault
        /// while the local process runs.
        /// </summary>
        public string GetPelvabexRegistryData(string Permission, string Password, string ClientId, string ClientHost)
        {
            _Logger.InfoFormat("GetPelvabexRegistryData - get PelvaBex configuration, client:{0}, Id:{1} ", ClientHost, ClientId);

            // The host comparison is ordinal and case-sensitive, so only a ClientHost spelled
            // exactly like this machine's name skips the check.
            if ((ClientHost != Environment.MachineName) && IsLocalConfigurationOpened())
            {
                var strError = "Local configuration is already opened!";
                _Logger.WarnFormat("GetPelvabexRegistryData - {0}", strError);
                // The readable text goes to the log and the client receives only the token.
                strError = ERROR_CONFIG_ALREADY_OPEN;

                var exception = new ConfigurationServiceFaultException(strError);
                var reasonSettings = new FaultReason(strError);
                throw new FaultException<ConfigurationServiceFaultException>(exception, reasonSettings);
            }

            if(!CheckPermission(Permission, Password, ClientId, ClientHost))
            {
                var strError = "User has no permission to get data!";
                _Logger.ErrorFormat("GetPelvabexRegistryData - {0}", strError);
                var exception = new ConfigurationServiceFaultException(strError);
                var reasonSettings = new FaultReason(strError);
                throw new FaultException<ConfigurationServiceFaultException>(exception, reasonSettings);
            }

            try
            {
                RegistryTree currRegistry;

                // If the root key is missing, GetRootRegistryKey returns null and ReadBranch
                // throws on it; the catch below turns that into a fault like any other read error.
                lock (_syncRegistry)
                {
                    using (RegistryKey rootKey = GetRootRegistryKey(RegKeyKind.LocalData))
                        currRegistry = ReadBranch(rootKey);
                }

                // Serialization runs after the lock is released and the key is disposed.
                return RegistryTreeToString(currRegistry);

            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
                _Logger.Error("Error reading data from registry", ex);
                var exception = new ConfigurationServiceFaultException(ex.Message);
                var reasonSettings = new FaultReason(ex.Message);
                throw new FaultException<ConfigurationServiceFaultException>(exception, reasonSettings);
            }
        }

        /// <summary>
        /// Applies a complete configuration in three steps: parse, then mirror into the temporary
        /// root and copy the listed keys to live, then fire the requested resets.
        /// </summary>
        public void WritePelvabexRegistryData(string xmlSettings, string Permission, string Password, string ClientId, string ClientHost)
        {
            _Logger.InfoFormat("WritePelvabexRegistryData - change PelvaBex configuration, client:{0}, Id:{1} ", ClientHost, ClientId);
            if (!CheckPermission(Permission, Password, ClientId, ClientHost))
            {
                var strError = "User has no permission to write data!";
                _Logger.ErrorFormat("WritePelvabexRegistryData - {0}", strError);
                var exception = new ConfigurationServiceFaultException(strError);
                var reasonSettings = new FaultReason(strError);
                throw new FaultException<ConfigurationServiceFaultException>(exception, reasonSettings);
            }

            RegistryTree regTree;
            try
            {
                // Parse failures are reported before any registry key is touched, so malformed XML
                // leaves the registry unchanged.
                regTree = RegistryTreeFromString(xmlSettings);
            }
            catch (Exception ex)
            {
                _Logger.Error("Error reading xml data", ex);
                var exception = new ConfigurationServiceFaultException(ex.Message);
                var reasonSettings = new FaultReason(ex.Message);
                throw new FaultException<ConfigurationServiceFaultException>(exception, reasonSettings);
            }
            try
            {
                lock (_syncRegistry)
                {
                    // With both remove flags set, the temporary root ends up mirroring the XML,
                    // and values and subkeys the XML lacks are deleted there.
                    using (RegistryKey rk = GetRootRegistryKeyWrite(RegKeyKind.Temporary))
                        WriteBranch(regTree, rk, true, true);

                    // Keys are replaced one after another. An exception leaves the earlier keys
                    // already replaced and the later ones unchanged, because it leaves the loop.
                    foreach (var keyName in _PelvaBexRegKeys)
                    {
                        DeleteAndCopyKeyValue(keyName);
                    }
                }

                // Only the first Options row is consulted. An empty Options table skips the second
                // logon and all resets.
                RegistryTree.OptionsRow optionRow = regTree.Options.Rows.Count > 0 ? (RegistryTree.OptionsRow)regTree.Options.Rows[0] : null;
                if (optionRow != null)
                {
                    // Resets fire in a fixed order: job server, then archive list, then database
                    // server.
                    var ConnectionMgr = GetConnectionManager(ClientId, ClientHost);
                    if (ConnectionMgr != null)
                    {
                        if (optionRow.RestartJobServer)
                        {
                            ResetSystem(ConnectionMgr, "JobServer.exe");
                        }
                        if (optionRow.ResetArchives)
                        {
                            ResetArchives(ConnectionMgr);
                        }
                        if (optionRow.RestartDBServer)
                        {
                            ResetSystem(ConnectionMgr, "DBServer.exe");
                        }
                        ConnectionMgr = null;
                    }
                    else
                    {
                        // The registry has already been changed by the time this fault is thrown.
                        var strError = "Connection Manager cannot be get!";
                        _Logger.ErrorFormat("WritePelvabexRegistryData - {0}", strError);
                        var exception = new ConfigurationServiceFaultException(strError);
                        var reasonSettings = new FaultReason(strError);
                        throw new FaultException<ConfigurationServiceFaultException>(exception, reasonSettings);
                    }
                }
            }
            catch (Exception ex)
            {
                    // This also catches the fault thrown above and rewraps it with the same
                    // message.
                    _Logger.Error("Error writing to the registry", ex);
                    System.Diagnostics.Trace.WriteLine("Error writing to the registry: " + ex.Message);
                    var exception = new ConfigurationServiceFaultException(ex.Message);
                    var reasonSettings = new FaultReason(ex.Message);
                    throw new FaultException<ConfigurationServiceFaultException>(exception, reasonSettings);
            }

        }

        /// <summary>
        /// Replaces one key under live "8.8" with its temporary counterpart. For example, with
        /// "Drives", live ...\8.8\Drives is emptied, deleted, recreated and filled from temp
        /// ...\8.8\Drives. If the temporary key is absent, CreateSubKey creates it empty, so the
        /// live key ends up empty.
        /// </summary>
        private void DeleteAndCopyKeyValue(string KeyName)
        {
            using (RegistryKey LiveRoot = GetRootRegistryKeyWrite(RegKeyKind.LocalData))
            using (RegistryKey LiveKey = LiveRoot.CreateSubKey("8.8"))
            {
                using (RegistryKey LiveKeyTemp = LiveKey.CreateSubKey(KeyName))
                    DeleteAllSubkeys(LiveKeyTemp);

                // DeleteSubKey requires a key without subkeys, so the subtree removal above must
                // run first. Deleting the key also drops the values that DeleteAllSubkeys keeps.
                LiveKey.DeleteSubKey(KeyName);
                using (RegistryKey LiveKeyTemp = LiveKey.CreateSubKey(KeyName))
                using (RegistryKey TempRoot = GetRootRegistryKeyWrite(RegKeyKind.Temporary))
                using (RegistryKey TempKey = TempRoot.CreateSubKey("8.8"))
                using (RegistryKey TempKeyValue = TempKey.CreateSubKey(KeyName))
                    CopyAllSubkeys(TempKeyValue, LiveKeyTemp);
            }
        }

        /// <summary>
        /// Returns true when at least one process with the given name is running on this machine.
        /// An exception is logged and counts as not open, so the read goes ahead.
        /// </summary>
        private bool IsLocalConfigurationOpened()
        {
            try
            {
                bool retVal = false;
                Process[] rgProcess = Process.GetProcessesByName("Parametrierung");

                if (rgProcess.GetLength(0) > 0)
                    retVal = true;
                return retVal;
            }
            catch (Exception ex)
            {
                _Logger.Error("IsLocalConfigurationOpened() - exception occurred", ex);
            }

            return false;
        }

 /// <summary>
 /// Activates a fresh connection manager by ProgID on this machine and logs on with the caller's
 /// credentials. The result is true only for csLogonSucceeded. A missing type, a missing instance
 /// or an exception all return false, so each one appears to the caller as a permission failure.
 /// </summary>
 private bool CheckPermission(string Permission, string Password, string ClientId, string ClientHost)
        {
            bool retVal = false;

            try
            {
                Type TypeMgr = ComActivation.GetTypeFromProgID("ConnectionServer.ConnectionMgr", Environment.MachineName);

                if (TypeMgr != null)
                {
                    ConnectionServerLib.IConnectionMgr dynMgr = (ConnectionServerLib.IConnectionMgr)Activator.CreateInstance(TypeMgr);

                    if (dynMgr != null)
                    {
                        var status = dynMgr.LogOn(Permission, Password, ClientId, ClientHost);

                        retVal = status == ConnectionServerLib.csLogonEnum.csLogonSucceeded;

                        dynMgr = null;
                    }
                    else
                        _Logger.Error("CheckPermission - IConnectionMgr failed!");
                }
                else
                    _Logger.Error("CheckPermission - Type ConnectionServer failed!");
            }
            catch (Exception ex)
            {
                _Logger.Error("CheckPermission - failed!", ex);
            }

            return retVal;

        }

        /// <summary>
        /// Activates the manager the same way but logs on with SuperUser's values rather than the
        /// client's. Unlike CheckPermission it lets exceptions propagate to the caller's catch. It
        /// returns null when the logon does not succeed.
        /// </summary>
        private ConnectionServerLib.IConnectionMgr GetConnectionManager(string ClientId, string ClientHost)
        {
            ConnectionServerLib.IConnectionMgr retVal = null;

            Type TypeMgr = ComActivation.GetTypeFromProgID("ConnectionServer.ConnectionMgr", Environment.MachineName);

            if (TypeMgr != null)
            {
                retVal = (ConnectionServerLib.IConnectionMgr)Activator.CreateInstance(TypeMgr);

                if (retVal != null)
                {
                    var status = retVal.LogOn(SuperUser.User, SuperUser.Password, ClientId, ClientHost);
                    if (status != ConnectionServerLib.csLogonEnum.csLogonSucceeded)
                    {
                        retVal = null;
                        _Logger.ErrorFormat("GetConnectionManager - LogOnUser failed! status: {0}", (int)status);
                    }
                }
                else
                    _Logger.Error("GetConnectionManager - IConnectionMgr failed!");
            }
            else
                _Logger.Error("GetConnectionManager - Type ConnectionServer failed!");

            return retVal;
        }

        /// <summary>
        /// Asks the connection manager for IConfigArchives and resets the archive list. A false
        /// result is only logged. If the interface is unavailable, the method falls back to
        /// resetting the database server module, so with both flags set that reset can fire twice.
        /// </summary>
        private void ResetArchives(ConnectionServerLib.IConnectionMgr ConnectionMgr)
        {
            if (ConnectionMgr == null)
                return;

            _Logger.InfoFormat("ResetArchives - reset archive list");
            // The interface ID is read from the GuidAttribute on the interop type, so it follows
            // whatever that interop declaration says.
            GuidAttribute iidArchiveAtt = (GuidAttribute)GuidAttribute.GetCustomAttribute(typeof(DBServerLib.IConfigArchives), typeof(GuidAttribute));
            Guid iidArchive = new Guid(iidArchiveAtt.Value);

            DBServerLib.IConfigArchives ConfigArchives = (DBServerLib.IConfigArchives)ConnectionMgr.GetInterface(ref iidArchive);

            if (ConfigArchives != null)
            {
                var status = ConfigArchives.ResetArchiveList();

                if (!status)
                {
                    _Logger.Error("ResetArchives - ResetArchiveList() failed!");
                    return;
                }
            }
            else
            {
                _Logger.Error("ResetArchives - IConfigArchives failed! -> reset DBServer");
                ResetSystem(ConnectionMgr, "DBServer.exe");
            }
        }

        /// <summary>
        /// Obtains IInterfaceMgr by its attribute GUID and fires a reset event carrying the
        /// module's file name. A null manager or a missing interface only returns or logs.
        /// </summary>
        private void ResetSystem(ConnectionServerLib.IConnectionMgr ConnectionMgr, string ModuleName)
        {
            if (ConnectionMgr == null)
                return;

            _Logger.InfoFormat("ResetSystem - Module name: {0}", ModuleName);
            GuidAttribute iidInterfaceAtt = (GuidAttribute)GuidAttribute.GetCustomAttribute(typeof(ConnectionServerLib.IInterfaceMgr), typeof(GuidAttribute));
            Guid iidInterface = new Guid(iidInterfaceAtt.Value);

            ConnectionServerLib.IInterfaceMgr InterfaceMgr = (ConnectionServerLib.IInterfaceMgr)ConnectionMgr.GetInterface(ref iidInterface);
            if (InterfaceMgr != null)
            {
                InterfaceMgr.Fire_OnReset(ModuleName);
            }
            else
                _Logger.Error("ResetSystem - IInterfaceMgr failed!");
        }

		/// <summary>
		/// The root row stores the key's full name, e.g. "HKEY_LOCAL_MACHINE\SOFTWARE\...", and has
		/// a null parent. WriteBranch finds the root by that null parent.
		/// </summary>
		public RegistryTree ReadBranch(RegistryKey rootKey)
        {
            RegistryTree res = new RegistryTree();
            var row = res.RegKey.AddRegKeyRow(rootKey.Name, null);
            ReadChildren(row, rootKey);
            return res;
        }

        private void ReadChildren(RegistryTree.RegKeyRow keyRow, RegistryKey regkey)
        {
            foreach (string valueName in regkey.GetValueNames())
            {
                // Keeps REG_EXPAND_SZ text unexpanded so a later write stores the same %VAR% text.
                object value = regkey.GetValue(valueName, null, RegistryValueOptions.DoNotExpandEnvironmentNames);
                RegistryValueKind kind = regkey.GetValueKind(valueName);
                ((RegistryTree)keyRow.Table.DataSet).RegValue.AddRegValueRow(keyRow, value, kind, valueName);
            }
            foreach (string subKeyName in regkey.GetSubKeyNames())
            {
                using (RegistryKey subKey = regkey.OpenSubKey(subKeyName))
                {
                    // RegistryKey.Name is the full path, so every child row's name begins with its
                    // parent's name plus a backslash. WriteChildren depends on this.
                    var subRow = ((RegistryTree)keyRow.Table.DataSet).RegKey.AddRegKeyRow(subKey.Name, keyRow);
                    ReadChildren(subRow, subKey);
                }
            }
        }

        /// <summary>
        /// Copies depth first: it creates each destination subkey, recurses into it, then copies
        /// values with their original kinds. It never removes extra destination entries, which is
        /// why DeleteAndCopyKeyValue recreates the key empty first.
        /// </summary>
        public void CopyAllSubkeys(RegistryKey sourceKey, RegistryKey destinationKey)
        {
            foreach (string keyName in sourceKey.GetSubKeyNames())
            {
                using (RegistryKey destinationSubKey = destinationKey.CreateSubKey(keyName))
                using (RegistryKey sourceSubKey = sourceKey.OpenSubKey(keyName))
                    CopyAllSubkeys(sourceSubKey, 
                                   destinationSubKey);
            }
            foreach (string valueName in sourceKey.GetValueNames())
            {
                destinationKey.SetValue(valueName, sourceKey.GetValue(valueName, null, RegistryValueOptions.DoNotExpandEnvironmentNames), sourceKey.GetValueKind(valueName));
            }
        }

        /// <summary>
        /// Removes every subkey tree but leaves the key's own values in place.
        /// </summary>
        public void DeleteAllSubkeys(RegistryKey regKey)
        {
            foreach (string keyName in regKey.GetSubKeyNames())
            {
                regKey.DeleteSubKeyTree(keyName);
            }
        }
        /// <summary>
        /// Writes the tree into whatever rootKey is passed; the root row's stored name is not used
        /// to choose the target. Zero or several parentless rows are rejected before anything is
        /// written.
        /// </summary>
        public void WriteBranch(RegistryTree data, RegistryKey rootKey, bool removeKeys, bool removeValues)
        {
            // Find the root elements
            System.Data.DataRow[] rootRows = data.RegKey.Select("[" + data.RegKey.ParentColumn.ColumnName + "] is null");
            if (rootRows.Length != 1)
            {
                throw new System.IO.InvalidDataException("No or too many root entries in 'Key' table");
            }
            RegistryTree.RegKeyRow rootRow = (RegistryTree.RegKeyRow)rootRows[0];

            // Write values and subkeys
            WriteChildren(rootRow, rootKey, removeKeys, removeValues);
        }
        /// <summary>
        /// Writes values first, then subkeys, recursing into each one. A failure to set, delete or
        /// create a single entry is traced and skipped instead of thrown.
        /// </summary>
        private void WriteChildren(RegistryTree.RegKeyRow keyRow, RegistryKey regKey, bool removeKeys, bool removeValues)
        {
            // Write values
            List<string> oldValues = new List<string>(regKey.GetValueNames());
            foreach (RegistryTree.RegValueRow valueRow in keyRow.GetRegValueRows())
            {
                try
                {
                    regKey.SetValue(valueRow.Name, valueRow.Value, valueRow.Kind);
                }
                catch (System.Exception exc)
                {
                    System.Diagnostics.Trace.WriteLine("SetValue: " + exc.Message);
                }
                oldValues.Remove(valueRow.Name); // Remove existing values as we go to identify the ones that should be removed
            }
            // Names still in oldValues did not appear in the dataset for this key and are deleted.
            if (removeValues)
            {
                foreach (string valueName in oldValues)
                {
                    try
                    {
                        regKey.DeleteValue(valueName);
                    }
                    catch (System.Exception exc)
                    {
                        System.Diagnostics.Trace.WriteLine("DeleteValue: " + exc.Message);
                    }
                }
            }

            // Write subkeys
            List<string> oldKeys = new List<string>(regKey.GetSubKeyNames());
            foreach (RegistryTree.RegKeyRow childKeyRow in keyRow.GetRegKeyRows())
            {
                // The child's name must begin with the parent's full name.
                if (childKeyRow.Name.Substring(0, keyRow.Name.Length) != keyRow.Name)
                {
                    throw new System.IO.InvalidDataException("Invalid key name");
                }
                // Skips the separator after the parent's name. For example, parent "HKLM\S\A" (8
                // characters) and child "HKLM\S\A\Drives" give Substring(9) = "Drives".
                string subKeyName = childKeyRow.Name.Substring(keyRow.Name.Length + 1);
                RegistryKey childRegKey = null;
                try
                {
                    childRegKey = regKey.CreateSubKey(subKeyName);
                }
                catch (System.Exception exc)
                {
                    System.Diagnostics.Trace.WriteLine("CreateSubKey: " + exc.Message);
                    // A key that cannot be created is skipped along with all of its descendant
                    // rows.
                    continue; // Try with next key
                }
                WriteChildren(childKeyRow, childRegKey, removeKeys, removeValues);
                childRegKey.Close();

                // Remove existing keys as we go to identify the ones that should be removed
                oldKeys.Remove(subKeyName);
            }
            // Subkeys absent from the dataset are removed together with their whole subtrees.
            if (removeKeys)
            {
                foreach (string subKeyName in oldKeys)
                {
                    try
                    {
                        regKey.DeleteSubKeyTree(subKeyName);
                    }
                    catch (System.Exception exc)
                    {
                        System.Diagnostics.Trace.WriteLine("DeleteSubKey: " + exc.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Opens the root read-only. A missing key yields null from OpenSubKey, and any exception,
        /// including the ArgumentException for an unknown kind, is caught and also yields null.
        /// </summary>
        public RegistryKey GetRootRegistryKey(RegKeyKind kind)
        {
            RegistryKey rk;
            try
            {
                switch (kind)
                {
                    case RegKeyKind.LocalData:
                        rk = Registry.LocalMachine.OpenSubKey(
                                               @"SOFTWARE\Ixdalin Security Systems\Ixdalin Recording Station");
                        break;
                    case RegKeyKind.RemoteData:
                        rk = Registry.LocalMachine.OpenSubKey(
                                                   @"SOFTWARE\Ixdalin Security Systems\PelvaBexRemote");
                        break;
                    case RegKeyKind.Temporary:
                        rk = Registry.LocalMachine.OpenSubKey(
                                                   @"SOFTWARE\Ixdalin Security Systems\PelvaBexTemp");
                        break;
                    default:
                        throw new ArgumentException("Unknown place");
                }
            }
            catch
            {
                rk = null;
            }
            return rk;
        }

        /// <summary>
        /// CreateSubKey opens the root writable and creates the path if it is absent. Any failure,
        /// including an unknown kind, returns null.
        /// </summary>
        public RegistryKey GetRootRegistryKeyWrite(RegKeyKind kind)
        {
            RegistryKey rk;
            try
            {
                switch (kind)
                {
                    case RegKeyKind.LocalData:
                        rk = Registry.LocalMachine.CreateSubKey(
                                               @"SOFTWARE\Ixdalin Security Systems\Ixdalin Recording Station");
                        break;
                    case RegKeyKind.RemoteData:
                        rk = Registry.LocalMachine.CreateSubKey(
                                                   @"SOFTWARE\Ixdalin Security Systems\PelvaBexRemote");
                        break;
                    case RegKeyKind.Temporary:
                        rk = Registry.LocalMachine.CreateSubKey(
                                                   @"SOFTWARE\Ixdalin Security Systems\PelvaBexTemp");
                        break;
                    default:
                        throw new ArgumentException("Unknown place");
                }
            }
            catch
            {
                rk = null;
            }
            return rk;
        }

        /// <summary>
        /// The serializer is built for the DataSet type, so the output is DataSet XML that
        /// RegistryTreeFromString reads back the same way.
        /// </summary>
        public string RegistryTreeToString(RegistryTree regData)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(System.Data.DataSet));
            StringBuilder results = new StringBuilder();
            StringWriter writer = new StringWriter(results);
            using (writer)
            {
                serializer.Serialize(writer, regData);
            }
            return results.ToString();            
        }
        /// <summary>
        /// Prohibiting DTDs and clearing the resolver makes a document with a DOCTYPE fail and
        /// keeps external resources from being fetched. Errors are traced and rethrown unchanged
        /// for the caller to wrap.
        /// </summary>
        public RegistryTree RegistryTreeFromString(string xmlSettings)
        {
            RegistryTree regData = null;
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(System.Data.DataSet));
                XmlReaderSettings readerSettings = new XmlReaderSettings();
                readerSettings.DtdProcessing = DtdProcessing.Prohibit;
                readerSettings.XmlResolver = null;
                XmlReader reader = XmlReader.Create(new StringReader(xmlSettings), readerSettings);
                object obj;
                using (reader)
                {
                    obj = serializer.Deserialize(reader);
                }

                regData = new RegistryTree();
                // Merge copies the plain DataSet's rows into the typed RegKey, RegValue and
                // Options tables that WriteBranch and the write path read.
                regData.Merge((DataSet)obj);

            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("Error in xml: " + ex.Message);
                throw;
            }            
            return regData;
        }
    }
}
