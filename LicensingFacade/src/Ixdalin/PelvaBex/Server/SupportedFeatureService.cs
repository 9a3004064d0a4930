using System;
using System.Security.Principal;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Diagnostics;
using System.Runtime.Serialization.Formatters.Binary;
using log4net;
using Ixdalin.Core.Remote;

namespace Ixdalin.PelvaBex.Server
{
    /// <summary>
    /// Contains the actuall Feature set.
    /// Is the target of Remoting.
    /// </summary>
    public sealed class SupportedFeatureService : MarshalByRefObject, ILicensedFeatureChecker
    {
        /// <summary>
        /// Logger.
        /// </summary>
        internal static ILog logger = LogManager.GetLogger("Truleth");

        /// <summary>
        /// Singleton instance. Priviate! :)
        /// </summary>
        private static SupportedFeatureService theInstance = null;

        #region Ctors

        /// <summary>
        /// Private constructor --- only Singleton pattern should construct this object.
        /// </summary>
        private SupportedFeatureService()
        {
            // The tables must exist before DummyInit runs, because the SetFeature overloads write
            // straight into them.
            booleanFeatures = new Hashtable();
            numberedFeatures = new Hashtable();
            versionedFeatures = new Hashtable();
            this.LicenseStatus = new ArrayList();
            // Until the merger clears or overwrites them, these defaults are what remote callers
            // see.
            DummyInit();
        }

        /// <summary>
        /// Returns the singleton instance, creating it on first use.
        /// </summary>
        public static SupportedFeatureService GetInstance()
        {
            if (theInstance == null)
            {
                theInstance = new SupportedFeatureService();
            }
            return theInstance;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The detailed status of licenses.
        /// </summary>
        internal ArrayList LicenseStatus
        {
            get
            {
                return licenseStatus;
            }
            set
            {
                licenseStatus = value;
            }
        }

        #endregion Properties

        #region Interface Impl
        // ---------------------------------------------------------------------------
        // --- Methods that are called by remote ACS Part -----------------------------
        // ---------------------------------------------------------------------------

        /// <summary>
        /// Coarse Grained Licensing.
        /// Does the license contain a certain Feature? I.e. "Data Enrolment" or "Workstations".
        /// </summary>
        /// <param name="featureName">Limited to names known by backend! No typos please!</param>
        /// <returns>Is the requested Feature available?</returns>
        public bool IsFeatureLicensed(string featureName)
        {
            object o;
            // Every table access locks this instance, so reads never overlap a SetFeature or
            // ClearSettings.
            lock (this)
            {
                o = booleanFeatures[featureName];
            }

            // An unknown or misspelled name is treated as unlicensed rather than as an error.
            if (o == null)
            {
                return false;
            }
            return (bool)o;
        }



        /// <summary>
        /// Fine grained Licensing, Returns the cardinality of a Feature.
        /// Ie. how many Cameras are supported in this configuration?
        /// </summary>
        /// <param name="featureName">"Cameras" or "Workstations" or "Cards"</param>
        /// <returns>Cardinality</returns>
        public long GetLicensedQuantityForFeature(string featureName)
        {
            object o;
            lock (this)
            {
                o = numberedFeatures[featureName];
            }

            // Values must be stored as boxed long. Unboxing an int here would throw, which is why
            // the numeric SetFeature only takes a long.
            if (o != null)
            {
                return (long)o;
            }
            // An unknown name yields a quantity of zero.
            return 0;
        }

        public Version GetLicensedVersionStampForFeature(string featureName)
        {
            object o;
            lock (this)
            {
                o = versionedFeatures[featureName];
            }

            if (o != null)
            {
                return (Version)o;
            }
            return new System.Version(0, 0, 0, 0);
        }

        /// <summary>
        /// Version and tracked activation states of base and extended packages and upgrades
        /// </summary>
        /// <param name="type">
        /// type : 0 - Base Package; 1- Upgrades; 2- Extended packages
        /// </param>
        /// <returns></returns>
        public ArrayList GetLicenseStatus(int type)
        {
            ArrayList awrResult = new ArrayList();
            ArrayList licStat;

            //Create an instance of the clone object because the ArrayList copy is not synchronized
            lock (this)
            {
                // The list is cloned under the lock so the loop can run without holding it. The
                // clone is shallow, so the ActivationInfo entries are still shared.
                licStat = (ArrayList)this.LicenseStatus.Clone();
            }

            foreach (ActivationInfo licArr in licStat)
            {
                // 0 selects Base, 1 Upgrade and 2 Extended. Any other value matches nothing and
                // returns an empty list.
                if ((1 == type) && (ActivationInfo.LicenseType.Upgrade == licArr.LicType) ||
                    (2 == type) && (ActivationInfo.LicenseType.Extended == licArr.LicType) ||
                    (0 == type) && (ActivationInfo.LicenseType.Package == licArr.LicType))
                {
                    LicenseStatus LicStat = new LicenseStatus();
                    LicStat.licenseName = licArr.licenseName;
                    LicStat.location = licArr.LicensePath;
                    LicStat.licStatus = GetActivationStatusValue(licArr.activationStatus,
                                                                 licArr.expiry);
                    LicStat.activationKey = licArr.ActivationKey;
                    awrResult.Add(LicStat);
                }
            }

            // The log lists every license of every type, not just the ones that matched.
            DumpLicStats(licStat);

            return awrResult;
        }

        /// <summary>
        /// A key-matching license reports its expiry without the sign. Any other state reports its
        /// numeric enum value, so clients need to tell the two ranges apart.
        /// </summary>
        private static long GetActivationStatusValue(ActivationInfo.ActivationState state, long expiry)
        {
            if (state == ActivationInfo.ActivationState.KeyMatching)
            {
                return Math.Abs(expiry);
            }
            else
            {
                return (int)state;
            }
        }


        /// <summary>
        /// This method is used to determine if a base package with a time related restriction is
        /// active i.e. if a demo package is present and the restriction is satisfied then the max
        /// amount of time remaining for the demonstration is returned.
        /// </summary>
        /// <returns>
        /// 0 if a base package without demo restriction is active. 
        /// -1 if no base package is active.
        /// Otherwise the maximum demo time of the active demo packages.
        /// </returns>
        public long IsAnyBasePackageActive()
        {
            ArrayList licStat;

            //Create an instance of the clone object because the ArrayList copy is not synchronized
            lock (this)
            {
                licStat = (ArrayList)this.LicenseStatus.Clone();
            }

            // -1 stays as the result when no base package qualifies.
            long maxTime = -1;
            bool baseActive = false;

            foreach (ActivationInfo lic in licStat)
            {
                if (lic.LicType == ActivationInfo.LicenseType.Package &&
                    lic.ActiState == ActivationInfo.ActivationState.KeyMatching)
                {
                    //if time criteria not properly verified then skip.
                    DateConverter dc = new DateConverter();

                    // An expiry of 0 means unlimited. Otherwise the sign is ignored and the
                    // package is skipped once its expiry date has been reached.
                    if (lic.Expiry != 0 && (System.DateTime.Now >= dc.Convert(Math.Abs(lic.Expiry))))
                    {
                        continue;
                    }

                    // A base package with no demo limit wins outright, so the loop stops and 0 is
                    // returned.
                    if (lic.DemoMinutes == 0)
                    {
                        baseActive = true;
                        break;
                    }

                    // Among demo packages the largest wins. For example, 30 and 120 minutes give
                    // 120.
                    maxTime = Math.Max(maxTime, (long)(lic.DemoMinutes));
                }
            }

            if (baseActive)
            {
                return 0;
            }
            return maxTime;
        }

        private static void DumpLicStats(ArrayList licStats)
        {
            // Writes to the "ESN_Ecil" logger, not to the class-wide logger.
            ILog logfile = LogManager.GetLogger(LOG_NAME);
            logfile.Debug("List of known Lics:");
            foreach (ActivationInfo activationInfo in licStats)
            {
                logfile.DebugFormat(
                    "Type: {0}, Name: {1}, Path: {2}, Status: {3}",
                    activationInfo.LicType, activationInfo.LicenseName, activationInfo.LicensePath, activationInfo.ActiState);
            }
        }

        #endregion

        #region Method - some private extracted

        // some convenience methods wrapping the MarhalByRefObject Api (soft layer border)
        #region soft layer border - testing


        #region soft layer border - Service Side - License Writing

        #region Method - Creating the output file from the bytes.
        /// <summary>
        /// Called from the License generator tool.
        /// Creates the final license file after successful verification.
        /// </summary>
        /// <param name="fileName"> The name of the license file that should be written to the temp folder under security settings. The name of the generator
        /// in the configuration file should match this name.</param>
        /// <param name="data"> The bytes that need to dumped as the license file.</param>       
        internal static void WriteOutputFile(string fileName, byte[] data)
        {
            // The old file is removed first because CreateNew throws if the file already exists.
            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }

            FileStream fs = new FileStream(fileName, FileMode.CreateNew);
            BinaryWriter w = new BinaryWriter(fs);
            // Written one byte at a time, so the file holds exactly the bytes of data. An empty
            // array produces an empty file.
            foreach (byte element in data)
            {
                w.Write(element);
            }
            w.Close();
            fs.Close();
        }

        /// <summary>
        /// Uses the BinaryFormatter format, so any reader needs the same VersionedLicenseKey type
        /// to read the file back.
        /// </summary>
        internal static void WriteOutputFile(string fileName, VersionedLicenseKey key)
        {
            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }

            FileStream fs = new FileStream(fileName, FileMode.CreateNew);
            BinaryFormatter bf = new BinaryFormatter();
                        
            bf.Serialize(fs, key); 

            fs.Close();
        }
        #endregion        

        #endregion

        #region soft layer border - Testing

        /// <summary>
        /// Gives the merger write access to the private setters through a wrapper object.
        /// </summary>
        internal void passAccessorTo(LicenseFileMerger merger)
        {
            merger.FeatureService = new SupportedFeatureService.PrivateAccessor(this);
        }

        /// <summary>
        /// Clears the settings
        /// Clear all the settings that were loaded from the license file.
        /// </summary>
        private void ClearSettings()
        {
            // All four collections are cleared in one lock, so no reader sees some tables cleared
            // and others still filled.
            lock (this)
            {
                this.LicenseStatus.Clear();
                numberedFeatures.Clear();
                booleanFeatures.Clear();
                versionedFeatures.Clear();
            }
        }

        /// <summary>
        /// Used by the testing framework.
        /// Set a Feature coarse grained, e.g. "ATMIntegration" available.
        /// </summary>
        /// <param name="featureName">Name of the feature</param>
        /// <param name="isAvailable">Is the feature available?</param>
        private void SetFeature(string featureName, bool isAvailable)
        {
            lock (this)
            {
                booleanFeatures[featureName] = isAvailable;
            }
        }

        /// <summary>
        /// Used by the testing framework.
        /// Set the version stamp of a Feature.
        /// </summary>
        /// <param name="featureName">Name of the feature</param>
        /// <param name="value">Version stamp of the feature</param>
        private void SetFeature(string featureName, Version value)
        {
            lock (this)
            {
                versionedFeatures[featureName] = value;
            }
        }

        /// <summary>
        /// Used by the testing framework.
        /// Set a Feature fine graind, e.g. 2 workstations.
        /// </summary>
        /// <param name="featureName">"Cameras" or "Workstations" or "Cards"</param>
        /// <param name="cardinality">2 Workstations or 1024 cameras</param>
        private void SetFeature(string featureName, long cardinality)
        {
            lock (this)
            {
                numberedFeatures[featureName] = cardinality;
            }
        }

        /// <summary>
        /// Sets the license status
        /// </summary>
        /// <param name="licStatus"></param>
        private void SetLicenseStatus(ArrayList licStatus)
        {
            // Replaces the reference rather than copying the list. Any later change the caller
            // makes to licStatus is therefore seen by readers.
            lock (this)
            {
                this.LicenseStatus = licStatus;
            }
        }

        /// <summary>
        /// Testing dummy Initializer.
        /// </summary>
        private void DummyInit()
        {
            SetFeature("ATMIntegration", true);
            SetFeature("Cameras", 4096);
            SetFeature("Workstations", 2);
        }

        /// <summary>
        /// Exposes the private setters to holders of an instance. Only this assembly can create
        /// one, through the internal constructor.
        /// </summary>
        public sealed class PrivateAccessor
        {
            private SupportedFeatureService accessling;

            internal PrivateAccessor(SupportedFeatureService service)
            {
                accessling = service;
            }

            public void SetFeature(string featureName, long cardinality)
            {
                accessling.SetFeature(featureName, cardinality);
            }

            public void SetFeature(string featureName, bool isAvailable)
            {
                accessling.SetFeature(featureName, isAvailable);
            }

            public void SetFeature(string featureName, Version value)
            {
                accessling.SetFeature(featureName, value);
            }

            public void SetLicenseStatus(ArrayList licStat)
            {
                accessling.SetLicenseStatus(licStat);
            }
            
            public void ClearSettings()
            {
                accessling.ClearSettings();
            }
        }
        #endregion

        #endregion


        // Important bit to get it running on a distributed server.
        public override Object InitializeLifetimeService()
        {
            // null means live forever!
            return null;
        }

        #endregion Method - some private extracted

        [DllImport("Rpcrt4.dll")]
        internal static extern System.Int64 UuidCreate(out Guid uniqueID);
        private const string LOG_NAME = "ESN_Ecil";

        #region Fields

        /// <summary>
        /// The features that are licensed
        /// </summary>
        Hashtable numberedFeatures;
        Hashtable booleanFeatures;
        Hashtable versionedFeatures;

        /// <summary>
        /// The licensing status of base packages
        /// </summary>
        ArrayList licenseStatus;

        #endregion Fields


    }
    /// <summary>
    /// Must stay serializable because WriteOutputFile stores it with BinaryFormatter.
    /// </summary>
    [Serializable]
    public class VersionedLicenseKey 
    {
        private uint version;
        private byte[] key;

        public uint Version
        {
            get { return version; }
        }

        public byte[] Key
        {
            get { return key; }
        }

        public VersionedLicenseKey(byte[] valKey, uint token_ver)
        {
            version = token_ver;
            key = valKey;
        }
    }
}
