/*
 * Keeps a two-way map between integer ids and GUIDs, persisted under one registry key in the local
 * machine hive. The constructor fills the map from the registry. GetGuid hands out a stored GUID
 * or mints, stores and saves a new one, and GetPelvaBexId answers the reverse question. Every
 * access to the map locks on the dictionary itself.
 */
namespace Ixdalin.DVR.DVRProxyDCOM
{
    using Microsoft.Win32;
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Runtime.InteropServices;

    public class GuidMgr
    {
        private const string dvrServiceSubKey = @"Software\Ixdalin Security Systems\Ixdalin Recording Station\8.8\DVRService\Guids";
        /// <summary>
        /// Keyed by integer id; each entry mirrors one registry value named by the id in decimal,
        /// holding the GUID string.
        /// </summary>
        private Dictionary<int, Guid> dict = new Dictionary<int, Guid>();

        public GuidMgr()
        {
            this.LoadGuids();
        }

        /// <summary>
        /// Scans all pairs linearly and returns the first id found for the GUID, or -1 when no pair
        /// holds it.
        /// </summary>
        public int GetPelvaBexId(Guid id)
        {
            lock (this.dict)
            {
                foreach (KeyValuePair<int, Guid> pair in this.dict)
                {
                    if (pair.Value == id)
                    {
                        return pair.Key;
                    }
                }
                return -1;
            }
        }

        public Guid GetGuid(int id)
        {
            Guid guid;
            lock (this.dict)
            {
                if (this.dict.TryGetValue(id, out guid))
                {
                    return guid;
                }
                // An unknown id gets a fresh random GUID, so later calls for the same id return
                // the value stored the first time.
                guid = Guid.NewGuid();
                this.dict[id] = guid;
                // The registry write sits inside the lock, so two threads cannot both mint and
                // save a GUID for one id; a failed write is only logged, leaving the pair in
                // memory for this run.
                this.SaveSecIdGuidPair(id, guid);
            }
            return guid;
        }

        /// <summary>
        /// A missing key makes OpenSubKey return null, which gives zero loaded pairs.
        /// </summary>
        private int LoadGuids()
        {
            int count = 0;
            RegistryKey key = null;
            string[] valueNames;
            try
            {
                key = Registry.LocalMachine.OpenSubKey(dvrServiceSubKey);
                if (key == null)
                {
                    Logger.Instance.Warn("Exception in LoadGuids()");
                    return 0;
                }
                valueNames = key.GetValueNames();
            }
            catch (Exception exception)
            {
                Logger.Instance.WarnFormat("Exception in LoadGuids() OpenSubKey {0}", exception);
                return 0;
            }
            lock (this.dict)
            {
                foreach (string valueName in valueNames)
                {
                    try
                    {
                        // A value that is not a GUID string, or whose name is not a decimal int,
                        // throws here and is logged and skipped; names such as "7" and "07" both
                        // convert to 7, so whichever comes second fails on Add.
                        Guid guid = new Guid(key.GetValue(valueName).ToString());
                        this.dict.Add(Convert.ToInt32(valueName), guid);
                        Logger.Instance.DebugFormat("SecId/Guid read from registry: {0}, {1}", valueName, guid);
                        count++;
                    }
                    catch (Exception exception)
                    {
                        Logger.Instance.WarnFormat("Exception in LoadGuids() {0}", exception);
                    }
                }
            }
            key.Close();
            return count;
        }

        private void SaveSecIdGuidPair(int secId, Guid guid)
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(dvrServiceSubKey))
                {
                    key.SetValue(secId.ToString(), guid.ToString());
                }
                Logger.Instance.DebugFormat("SecId/Guid stored in registry: {0}, {1}", secId, guid);
            }
            catch (Exception exception)
            {
                Logger.Instance.WarnFormat("Exception in SaveSecIdGuidPair() {0}", exception);
            }
        }

        public static Guid ToGuid(Type type)
        {
            GuidAttribute customAttribute = (GuidAttribute) Attribute.GetCustomAttribute(type, typeof(GuidAttribute));
            return new Guid(customAttribute.Value);
        }
    }
}
