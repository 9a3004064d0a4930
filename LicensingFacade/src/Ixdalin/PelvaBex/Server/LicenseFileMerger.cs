/*
 * Collects license XML documents one at a time and checks each one's activation key. Each
 * license's activation result is recorded as an ActivationInfo, and licenses that pass are
 * appended into one combined XML document. Once all licenses are loaded, MergeAndPropagate reads
 * the Package and FeatureUpgrade elements of that document into per-package feature tables. It
 * applies upgrade features to upgradable packages, keeps the least restrictive value of each
 * feature across packages, and pushes the result and the activation infos into the feature service
 * accessor. The expected call order is passAccessorTo to create the merger, Execute once per
 * license file, then MergeAndPropagate. Those calls share fullLicenseDom, activationInfos, the
 * packages and features lists, and featureSummary.
 */
using System;
using System.IO;
using System.Collections;
using System.Diagnostics;
using System.Collections.Generic;
using System.Xml;
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Binary;

using log4net;


namespace Ixdalin.PelvaBex.Server
{
    /// <summary>
    /// The constructor is private, so instances are only created through passAccessorTo.
    /// </summary>
    internal sealed class LicenseFileMerger
    {
        /// <summary>
        /// Number of bytes produced by ConvertLongToByteArray.
        /// </summary>
        private static readonly int OFFSET_SIZE = 8;
        /// <summary>
        /// Read only by InitToken, where it is compared with zero; at its value of 43 the tokens
        /// are kept.
        /// </summary>
        private static readonly int MIN_DATE_OFFSET = 43;

        /// <summary>
        /// Parsed form of one Package element: its typeId, whether feature upgrades may be applied
        /// to it, and its features keyed by name. A Hashtable returns null for a missing key, and
        /// MergeFeatures relies on that to tell "add" from "merge".
        /// </summary>
        private class PackageData
        {
            internal bool upradable = false;
            internal string typeId = null;
            internal Hashtable featureName2Feature = new Hashtable();
        }

        /// <summary>
        /// Base of the three feature kinds, using double dispatch: applyValueFrom(other) calls
        /// other.applyValueTo(this), so the overload run depends on the runtime types of both
        /// objects. The base overloads throw ArgumentException, so mixing kinds (for example a
        /// Boolean upgrade onto a numbered feature) throws, and the callers catch and log that.
        /// </summary>
        private abstract class FeatureData
        {
            private string name;

            internal abstract void PropagateFeature(SupportedFeatureService.PrivateAccessor featureService);
            internal abstract object Value { get; }

            internal abstract void applyValueFrom(FeatureData other);
            /// <summary>
            /// Each subclass implements this as other.isLessRestrictiveThan(this), so the
            /// comparison is resolved by the second object's overload for this object's concrete
            /// type.
            /// </summary>
            internal abstract bool isMoreRestrictiveThan(FeatureData other);
            internal FeatureData(string name)
            {
                this.name = name;
            }
            internal string Name { get { return name; } }
            internal virtual void applyValueTo( BooleanFeatureData other)
            {
                throw new ArgumentException();
            }
            internal virtual void applyValueTo(NumberedFeatureData other)
            {
                throw new ArgumentException();
            }
            internal virtual void applyValueTo(VersionFeatureData other)
            {
                throw new ArgumentException();
            }
            internal virtual bool isLessRestrictiveThan(BooleanFeatureData other)
            {
                throw new ArgumentException();
            }
            internal virtual bool isLessRestrictiveThan(NumberedFeatureData other)
            {
                throw new ArgumentException();
            }
            internal virtual bool isLessRestrictiveThan(VersionFeatureData other)
            {
                throw new ArgumentException();
            }
        }

        /// <summary>
        /// Holds a Version built from major and minor only; merging keeps the higher version.
        /// </summary>
        private class VersionFeatureData : FeatureData
        {
            private Version versionNr;
            internal VersionFeatureData(string name, Version version)
                : base(name)
            {
                this.versionNr = version;
            }
            internal override object Value
            {
                get { return versionNr; }
            }
            internal override void PropagateFeature(SupportedFeatureService.PrivateAccessor featureService)
            {
                featureService.SetFeature(Name, versionNr);
            }
            /// <summary>
            /// Copies this version onto other only when it is strictly higher; names must match or
            /// ArgumentException is thrown. Example: this 2.1 and other 1.5 leaves other at 2.1,
            /// while this 1.0 and other 1.5 leaves other at 1.5.
            /// </summary>
            internal override void applyValueTo(VersionFeatureData other)
            {
                if (Name.Equals(other.Name) == false)
                {
                    throw new ArgumentException();
                }
                if (isLessRestrictiveThan(other))
                {
                    other.versionNr = this.versionNr;
                }
            }
            /// <summary>
            /// If other is a Boolean or numbered feature, its applyValueTo(VersionFeatureData) is
            /// the throwing base overload.
            /// </summary>
            internal override void applyValueFrom(FeatureData other)
            {
                other.applyValueTo(this);
            }
            /// <summary>
            /// Strict comparison, so equal versions are not less restrictive and a tie keeps the
            /// earlier feature in BuildMaxFeatureTable.
            /// </summary>
            internal override bool isLessRestrictiveThan(VersionFeatureData other)
            {
                return this.versionNr > other.versionNr;
            }
            internal override bool isMoreRestrictiveThan(FeatureData other)
            {
                return other.isLessRestrictiveThan(this);
            }
        }

        /// <summary>
        /// Holds an on/off feature; true counts as less restrictive than false.
        /// </summary>
        private class BooleanFeatureData : FeatureData
        {
            private bool value;
            internal BooleanFeatureData(string name, bool value)
                : base(name)
            {
                this.value = value;
            }

            private bool BoolValue
            {
                get { return value; }
            }
            internal override object Value
            {
                get { return BoolValue; }
            }
            internal override void PropagateFeature(SupportedFeatureService.PrivateAccessor featureService)
            {
                featureService.SetFeature(Name, value);
            }
            /// <summary>
            /// Logical OR onto other, so once either side is true the merged feature stays true:
            /// false merged with true gives true.
            /// </summary>
            internal override void applyValueTo(BooleanFeatureData other)
            {
                if (Name.Equals(other.Name) == false)
                {
                    throw new ArgumentException();
                }
                other.value |= this.value;
            }
            internal override void applyValueFrom(FeatureData other)
            {
                other.applyValueTo(this);
            }
            /// <summary>
            /// True only for this true against other false; true against true is not less
            /// restrictive.
            /// </summary>
            internal override bool isLessRestrictiveThan(BooleanFeatureData other)
            {
                return this.value && (other.value == false);
            }
            internal override bool isMoreRestrictiveThan(FeatureData other)
            {
                return other.isLessRestrictiveThan(this);
            }
        }
        /// <summary>
        /// Holds a count; merging adds the two counts and caps the sum at the smaller of the two
        /// maxima.
        /// </summary>
        private class NumberedFeatureData : FeatureData
        {
            private long value;
            /// <summary>
            /// The long.MaxValue initializer is replaced by the constructor argument;
            /// CreateDataFromFeatureNode passes long.MaxValue itself when no systemMax is given.
            /// </summary>
            private long maxValue = long.MaxValue;
            internal NumberedFeatureData(string name, long value, long maxValue)
                : base(name)
            {
                this.value = value;
                this.maxValue = maxValue;
            }

            internal override object Value
            {
                get { return NumberedValue; }
            }

            private long NumberedValue
            {
                get { return value; }
            }

            internal override void PropagateFeature(SupportedFeatureService.PrivateAccessor featureService)
            {
                featureService.SetFeature(Name, value);
            }
            /// <summary>
            /// Example: this is 10 with max 64 and other is 30 with max 50. Then smallestMax is 50
            /// and other becomes min(40, 50) = 40; had other been 45, it would become 50. Other's
            /// maxValue is left unchanged.
            /// </summary>
            internal override void applyValueTo(NumberedFeatureData other)
            {
                if (Name.Equals(other.Name) == false)
                {
                    throw new ArgumentException();
                }
                long smallestMax = Math.Min(this.maxValue, other.maxValue);
                other.value = Math.Min(this.value + other.value, smallestMax);
            }
            internal override void applyValueFrom(FeatureData other)
            {
                other.applyValueTo(this);
            }
            /// <summary>
            /// A larger count is less restrictive, so BuildMaxFeatureTable keeps the highest count
            /// found in any package.
            /// </summary>
            internal override bool isLessRestrictiveThan(NumberedFeatureData other)
            {
                return this.value > other.value;
            }
            internal override bool isMoreRestrictiveThan(FeatureData other)
            {
                return other.isLessRestrictiveThan(this);
            }
        }


        private ILog logger;
        /// <summary>
        /// One byte array per activation-key version, indexed by that version: 0 for 20-byte legacy
        /// keys, 0 to 3 for deserialized keys.
        /// </summary>
        private byte[][] tokens;

        /// <summary>
        /// PackageData entries from BuildPackageList and FeatureData from every FeatureUpgrade
        /// element; EmptyCaches does not clear either list.
        /// </summary>
        private ArrayList packages = new ArrayList();
        private ArrayList features = new ArrayList();
        /// <summary>
        /// Null until the first license passes activation; that document is kept as is, and later
        /// ones are appended under its product element.
        /// </summary>
        private XmlDocument fullLicenseDom = null;

        /// <summary>
        /// Target of PropagateFeatures; the FeatureService setter is the only assignment shown.
        /// </summary>
        private SupportedFeatureService.PrivateAccessor featureService;
        /// <summary>
        /// Maps a feature name to the FeatureData that won across packages. BuildMaxFeatureTable
        /// replaces it and EmptyCaches clears it.
        /// </summary>
        private Hashtable featureSummary = new Hashtable();

        //to get the access needed
        internal static void passAccessorTo(LicFileLoader loader)
        {
            // Creates the merger and hands it over through the loader's Merger property.
            loader.Merger = new LicenseFileMerger();
        }

        /// <summary>
        /// ActivationInfo entries for every checked license that declares a Package or
        /// FeatureUpgrade, whether or not it passed. PropagateFeatures hands them to
        /// SetLicenseStatus.
        /// </summary>
        private ArrayList activationInfos = new ArrayList();

        private LicenseFileMerger()
        {
            // The feature service accessor is requested before the tokens are fetched; both happen
            // once per merger.
            logger = LogManager.GetLogger(GetType());
            InitFeatureServiceMember();
            InitToken();
        }

        private void InitFeatureServiceMember()
        {
            SupportedFeatureService.GetInstance().passAccessorTo(this);
        }

        private void InitToken()
        {
            TokenProvider tokenProvider = TokenProvider.Instance;
            tokens = tokenProvider.GetTokens();
            if (LicenseFileMerger.MIN_DATE_OFFSET < 0)
            {
                tokens = null;
            }
        }

        /**
         * Merges the license stored in the DOM into the full license information.
         * @param currLicDom The single license
         * @param dir where to take the .lid from
         */
        internal void Execute(XmlDocument currLicDom, Stream activStream, string dir)
        {
            // Only licenses whose activation passes are merged into fullLicenseDom. Failing ones
            // still leave an ActivationInfo entry when they declare a package or upgrade.
            if (CheckActivationAndMemorizeState(currLicDom, activStream, dir))
            {
                MergeLicenseDOMs(currLicDom);
            }
        }

        /// <summary>
        /// Verifies the license signature. The document must contain exactly one Key element whose
        /// single child is text holding base64; otherwise the method logs and returns false. The
        /// signed element is the FeatureUpgrade if present, else the first Package, and Sigma
        /// performs the check against it.
        /// </summary>
        internal bool CheckMani(XmlDocument currLicDom)
        {
            XmlNodeList wrong = currLicDom.GetElementsByTagName(SIGNATURE_TAG);

            //use getElements... to access package description
            if (wrong.Count != 1)
            {
                logger.Debug(NO_KW_MSG);
                return false;
            }

            XmlElement signatureNode = (XmlElement)wrong[0];
            if (signatureNode.ChildNodes.Count != 1)
            {
                logger.Debug(KW_TOO_MANY_VALS);
                return false;
            }

            // The cast throws InvalidCastException if the single child is an element rather than
            // text.
            XmlText field = (XmlText)signatureNode.ChildNodes[0];
            string sigBase64 = field.Value;

            XmlElement packageNode = null;
            wrong = currLicDom.GetElementsByTagName(PACKAGE_TAG);
            if (wrong.Count > 0)
            {
                packageNode = (XmlElement)wrong[0];
            }
            // A FeatureUpgrade element, when present, replaces the Package as the node whose
            // signature is checked.
            wrong = currLicDom.GetElementsByTagName(FEATURE_UPGRADE_TAG);
            if (wrong.Count > 0)
            {
                packageNode = (XmlElement)wrong[0];
            }

            Sigma sigma = new Sigma();
            byte[] sig = sigma.ConvertSig(sigBase64);

            DSAParameters dsaParms = sigma.CreateDsaParams("Blablubb");

            return sigma.KeyMatches(packageNode, sig, dsaParms);
        }

        /// <summary>
        /// Element and attribute names of the license XML, plus the two log messages used by
        /// CheckMani.
        /// </summary>
        private const string LIC_TAG = "License";
        private const string PRODUCT_TAG = "IxdalinRecordingStation";
        private const string PACKAGE_TAG = "Package";
        private const string PACKAGE_UPGRADE_TAG = "PackageUpgrade";
        private const string PACKAGE_NAME_ATTRIB = "name";
        private const string PACKAGE_DEMO_MINUTES_ATTRIB = "DemoMinutes";
        private const string FEATURE_UPGRADE_TAG = "FeatureUpgrade";
        private const string FEATURE_TAG = "Feature";
        private const string SIGNATURE_TAG = "Key";
        private const string FEATURE_NAME_ATTRIB = "name";
        private const string FEATURE_VALUE_ATTRIB = "value";
        private const string FEATURE_MAX_ATTRIB = "systemMax";
        private const string PACKAGE_ID_ATTRIB = "typeId";
        private const string PACKAGE_UPGRADABLE_ATTRIB = "upgradable";
        private const string UPGRADE_PACKAGE_REQUIRES_ATTRIB = "requires";
        private const string NO_KW_MSG = "File should contain Keyword!";
        private const string KW_TOO_MANY_VALS = "Keyword has too many values";
        /// <summary>
        /// looks for Package or FeatureUpgrade and sets its activation state based on the presence of activation information
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        private bool CheckActivationAndMemorizeState(XmlDocument dom, Stream activationStream, string path)
        {
            bool result = false;
            //package
            XmlNodeList packageTags = dom.GetElementsByTagName(PACKAGE_TAG);
            // Defaults to Package; it switches to Upgrade only when no Package element exists.
            ActivationInfo.LicenseType type = ActivationInfo.LicenseType.Package;
            if ((packageTags == null) || (packageTags.Count < 1))
            {
                //try finding upgrade
                packageTags = dom.GetElementsByTagName(FEATURE_UPGRADE_TAG);
                type = ActivationInfo.LicenseType.Upgrade;
            }
            //there must be a package if not there must be an upgrade
            if (packageTags != null)
            {
                // With zero matches (neither Package nor FeatureUpgrade), the assertion reports
                // through the Trace listeners. The XmlNodeList indexer then returns null, so no
                // ActivationInfo is added and the method returns false.
                Trace.Assert((1).Equals(packageTags.Count), "File may not contain more than one package or upgrade definition");
                XmlElement packageTag = packageTags[0] as XmlElement;
                if (packageTag != null)
                {
                    string PkgUniqueId = packageTag.GetAttribute(PACKAGE_ID_ATTRIB);
                    string pkgName = packageTag.GetAttribute(PACKAGE_NAME_ATTRIB);
                    pkgName = pkgName != null ? pkgName : "<Unknown>";

                    // Stays 0 when the attribute is missing or not numeric. A negative or
                    // oversized value raises OverflowException, which is not caught here.
                    ulong DemoMinutes = 0;
                    string strDemoMinutes = packageTag.GetAttribute(PACKAGE_DEMO_MINUTES_ATTRIB);
                    if (!string.IsNullOrEmpty(strDemoMinutes))
                    {
                        try
                        {
                            DemoMinutes = ulong.Parse(strDemoMinutes);
                        }
                        catch (FormatException)
                        {
                            LogManager.GetLogger("ESN_Ecil").Debug("Unexpected DemoMinutes value: " + strDemoMinutes);
                        }
                    }

                    if (PkgUniqueId != null)
                    {
                        //no activation file available -> only report package availability does not hurt on upgrade
                        if (activationStream == null)
                        {
                            ActivationInfo noActivationAvailable = new ActivationInfo(
                                type, pkgName, ActivationInfo.ActivationState.KeyMissing,
                                0, 0, PkgUniqueId, path, new byte[0], 0);
                            LogManager.GetLogger("ESN_Ecil").Debug("Adding to activation infos (-): " + noActivationAvailable.LicensePath + " " + noActivationAvailable.LicenseName);
                            activationInfos.Add(noActivationAvailable);
                            return false;
                        }
                        // Rewinds the stream so both the length check and the read start from the
                        // beginning.
                        activationStream.Position = 0;
                        // Legacy
                        byte[] activationKey;
                        UInt32 version;
                        // Exactly 20 bytes is read as a raw legacy key with version 0. Any other
                        // length is deserialized as a VersionedLicenseKey, and versions above 3
                        // are rejected without adding an ActivationInfo.
                        if (activationStream.Length == 20)
                        {
                            activationKey = new byte[activationStream.Length];
                            activationStream.Read(activationKey, 0, activationKey.Length);
                            version = 0;
                        }
                        else
                        {
                            //get the activation key
                            BinaryFormatter parser = new BinaryFormatter();
                            VersionedLicenseKey aKeyWithVersion = (VersionedLicenseKey)parser.Deserialize(activationStream);
                            activationKey = aKeyWithVersion.Key;
                            version = aKeyWithVersion.Version;
                            if (version > 3)
                            {
                                LogManager.GetLogger("ESN_Ecil").Debug(path + " contains unknown version " + version);
                                return false;
                            }
                        }
                        //now check whether its correct
                        long finalExpiry = new ChessBoard().CheckActivation(activationKey, PkgUniqueId, type, tokens[version]);

                        bool activationKeyIsValid = (finalExpiry < ChessBoard.MAX_DATE_OFFSET);
                        // Example: a finalExpiry of -5 that is below MAX_DATE_OFFSET gives a valid
                        // key with gona_die true. The info is then recorded as KeyMatching with
                        // expiration 5, but result is false, so the license is not merged.
                        bool gona_die = (finalExpiry < 0);

                        // The duplicate check uses the magnitude, so an expired key is checked
                        // against the same value as an unexpired one.
                        bool duplicateState = DuplicationChecker.Instance.IsIrregularDuplicate(type, PkgUniqueId, Math.Abs(finalExpiry));
                        result = activationKeyIsValid && (gona_die == false) && (duplicateState == false);
                        //evaluate activation
                        ActivationInfo.ActivationState activationState
                            = activationKeyIsValid && !duplicateState
                            ? ActivationInfo.ActivationState.KeyMatching
                            : ActivationInfo.ActivationState.KeyMismatch;

                        long expiration = Math.Abs(finalExpiry);
                        // Upgrades record an expiry of 0 but keep the magnitude as expiration;
                        // packages use the magnitude for both.
                        long expiry = type == ActivationInfo.LicenseType.Upgrade ? 0 : Math.Abs(finalExpiry);
                        //fill in the activation info
                        ActivationInfo aInfo
                            = new ActivationInfo(type, pkgName,
                                activationState, expiry, expiration, PkgUniqueId, path, activationKey, DemoMinutes);
                        LogManager.GetLogger("ESN_Ecil").Debug("Adding to activation infos (" + version + "): " + aInfo.LicensePath + " " + aInfo.LicenseName);
                        activationInfos.Add(aInfo);
                    }
                }
            }
            return result;
        }


        private static byte[] ConvertLongToByteArray(long convertee)
        {
            byte[] EncodedOffset = new byte[OFFSET_SIZE];
            for (int j = 0; j < OFFSET_SIZE; j++)
            {
                EncodedOffset[j] = (byte)convertee;
                convertee >>= 1;
            }
            return EncodedOffset;
        }

        /// <summary>
        /// The first accepted document is stored by reference and becomes the combined DOM. Every
        /// later one must have exactly one product element, as must the combined DOM, or an
        /// exception is thrown. Each child of the incoming product element is deep-imported and
        /// appended, so GetElementsByTagName on the combined DOM then finds the Package and
        /// FeatureUpgrade elements of every license.
        /// </summary>
        private void MergeLicenseDOMs(XmlDocument singleLicDOM)
        {
            if (fullLicenseDom == null)
            {
                fullLicenseDom = singleLicDOM;
                return;
            }
            //incorporate Packages and PackageUpgrades and FeatureUpgrades
            XmlNodeList incomingBvmsNodes = singleLicDOM.GetElementsByTagName(PRODUCT_TAG);
            if (incomingBvmsNodes.Count != 1)
            {
                throw new Exception("Product tag not found (incomingBvmsNodes)");
            }
            IEnumerator incomingIT = incomingBvmsNodes[0].GetEnumerator();

            XmlNodeList existingBvmsNodes = fullLicenseDom.GetElementsByTagName(PRODUCT_TAG);
            if (existingBvmsNodes.Count != 1)
            {
                throw new Exception("Product tag not found (existingBvmsNodes)");
            }
            XmlNode existingRoot = existingBvmsNodes[0];
            // Importing copies nodes into fullLicenseDom and leaves the incoming document
            // unchanged, so enumerating its children while appending is unaffected.
            while (incomingIT.MoveNext())
            {
                XmlNode node = (XmlNode)incomingIT.Current;
                XmlNode importedNode = fullLicenseDom.ImportNode(node, true);
                existingRoot.AppendChild(importedNode);
            }
        }

        /// <summary>
        /// Clears the duplicate cache and the feature summary; packages, features and
        /// activationInfos keep their contents.
        /// </summary>
        internal void EmptyCaches()
        {
            LogManager.GetLogger("ESN_Ecil").Debug("Emptying caches");
            DuplicationChecker.Instance.ClearCache();
            if (featureSummary != null)
            {
                featureSummary.Clear();
            }
        }

        /// <summary>
        /// Clearing must come after propagation, or nothing would be pushed. When no license was
        /// merged, the result is false, yet PropagateFeatures still clears the service settings and
        /// sets the license status.
        /// </summary>
        internal bool MergeAndPropagate(string BasePackage)
        {
            bool result = MergeFeatures(BasePackage);
            PropagateFeatures();
            EmptyCaches();
            return result;
        }

        /// <summary>
        /// For each upgradable package, every upgrade feature either merges into the package's
        /// same-named feature or is added to the package by reference, so one FeatureData object
        /// may sit in several packages and in the features list. Example: a package with a numbered
        /// feature of 16 and an upgrade of 8 for the same name gives min(24, smaller max).
        /// Non-upgradable packages are left as they are.
        /// </summary>
        private bool MergeFeatures(string BasePackage)
        {
            if (fullLicenseDom == null)
            {
                return false;
            }
            BuildPackageList(BasePackage);
            BuildFeatureUpgradeList();

            foreach (object o in packages)
            {
                PackageData aPackage = (PackageData)o;

                if (aPackage.upradable)
                {
                    foreach (Object o1 in features)
                    {
                        FeatureData aUpgrade = (FeatureData)o1;
                        FeatureData toUpgrade = (FeatureData)aPackage.featureName2Feature[aUpgrade.Name];
                        if (toUpgrade != null)
                        {
                            try
                            {
                                // Runs the upgrade's applyValueTo on the package feature, so the
                                // package feature is the one that changes; mismatched kinds throw
                                // ArgumentException and leave it unchanged.
                                toUpgrade.applyValueFrom(aUpgrade);
                            }
                            catch (ArgumentException)
                            {
                                logger.Debug("Trying to merge incompatible features");
                            }
                        }
                        else
                        {
                            aPackage.featureName2Feature[aUpgrade.Name] = aUpgrade;
                        }
                    }
                }
            }
            //now build up the set of features
            BuildMaxFeatureTable();
            return true;
        }

        /// <summary>
        /// For each feature name, keeps the least restrictive FeatureData across all packages. A
        /// later feature replaces the stored one only when it is strictly less restrictive, so ties
        /// keep the first one found, and incompatible kinds keep the first one and log. Example:
        /// Boolean false, then true, is replaced by true; numbered 8, then 4, keeps 8.
        /// </summary>
        private void BuildMaxFeatureTable()
        {
            Hashtable tmpSummary = new Hashtable(features.Count);
            foreach (object o in packages)
            {
                PackageData aPackage = (PackageData)o;

                foreach (object o1 in aPackage.featureName2Feature.Values)
                {
                    FeatureData aFeature = (FeatureData)o1;
                    if (tmpSummary[aFeature.Name] == null)
                    {
                        tmpSummary[aFeature.Name] = aFeature;
                    }
                    else
                    {
                        FeatureData prevFeature = (FeatureData)tmpSummary[aFeature.Name];
                        try
                        {
                            if (prevFeature.isMoreRestrictiveThan(aFeature))
                            {
                                tmpSummary[aFeature.Name] = aFeature;
                            }
                        }
                        catch (ArgumentException)
                        {
                            logger.Debug("Trying to compare incompatible features");
                        }
                    }
                }
            }
            featureSummary = tmpSummary;
        }

        /// <summary>
        /// With no BasePackage, every Package element in the combined DOM is read. Otherwise
        /// BasePackage is transformed character by character with a fixed XOR mask, which undoes
        /// itself when applied twice, and parsed as an XML fragment. Its first Package child then
        /// becomes the only package.
        /// </summary>
        private void BuildPackageList(string BasePackage)
        {
            if (string.IsNullOrEmpty(BasePackage))
            {
                //all packages...
                XmlNodeList packagelist = fullLicenseDom.GetElementsByTagName(PACKAGE_TAG);

                foreach (XmlNode o in packagelist)
                {
                    XmlElement package = (XmlElement)o;

                    PackageData p = CreateDataFromPackageNode(package);
                    packages.Add(p);
                }
            }
            else
            {
                XmlDocumentFragment aFrag = fullLicenseDom.CreateDocumentFragment();
                char[] XORedPackage = BasePackage.ToCharArray();
                for (int i = 0; i < XORedPackage.Length; i++)
                {
                    XORedPackage[i] ^= (char)0x2F46;
                }
                BasePackage = new String(XORedPackage);
                aFrag.InnerXml = BasePackage;
                PackageData p = CreateDataFromPackageNode(aFrag[PACKAGE_TAG]);
                packages.Add(p);
            }
        }
        /// <summary>
        /// Collects each Feature under each FeatureUpgrade element, in document order, into the
        /// features list.
        /// </summary>
        private void BuildFeatureUpgradeList()
        {
            XmlNodeList upgradelist = fullLicenseDom.GetElementsByTagName(FEATURE_UPGRADE_TAG);

            foreach (XmlNode o in upgradelist)
            {
                XmlElement upgrade = (XmlElement)o;

                foreach (XmlNode o1 in upgrade.GetElementsByTagName(FEATURE_TAG))
                {
                    XmlElement feature = (XmlElement)o1;
                    FeatureData f = CreateDataFromFeatureNode(feature);
                    features.Add(f);
                }
            }
        }

        /// <summary>
        /// bool.Parse accepts "true" or "false" in any letter case. A missing attribute (empty
        /// string) or any other text throws FormatException, which leaves upradable false.
        /// GetElementsByTagName searches all descendants, and when two features share a name the
        /// later one wins.
        /// </summary>
        private PackageData CreateDataFromPackageNode(XmlElement package)
        {
            PackageData p = new PackageData();
            p.typeId = package.GetAttribute(PACKAGE_ID_ATTRIB);
            string upgradable = package.GetAttribute(PACKAGE_UPGRADABLE_ATTRIB);
            try
            {
                bool value = bool.Parse(upgradable);
                p.upradable = value;
            }
            catch (FormatException)
            {

            }
            XmlNodeList features = package.GetElementsByTagName(FEATURE_TAG);

            foreach (XmlNode o in features)
            {
                FeatureData f = CreateDataFromFeatureNode((XmlElement)o);
                p.featureName2Feature[f.Name] = f;
            }
            return p;
        }

        /// <summary>
        /// Tries the value as a long, then as a bool, then as a version; if none fits it returns
        /// null. Examples: "3" gives a numbered feature, "true" a Boolean, "2.5.1" version 2.5 with
        /// extra parts ignored, and "abc" null. A systemMax that fails to parse also lands in the
        /// first catch, so value "5" with systemMax "abc" returns null.
        /// </summary>
        private FeatureData CreateDataFromFeatureNode(XmlElement feature)
        {
            string name;
            string value;
            string maxValue;
            name = feature.GetAttribute(FEATURE_NAME_ATTRIB);
            value = feature.GetAttribute(FEATURE_VALUE_ATTRIB);
            maxValue = feature.GetAttribute(FEATURE_MAX_ATTRIB);
            try
            {
                long feValue = long.Parse(value);
                long feMaxValue = long.MaxValue;
                // GetAttribute returns an empty string for a missing attribute, so the length test
                // decides whether a maximum was given.
                if (maxValue != null && maxValue.Length != 0)
                {
                    feMaxValue = long.Parse(maxValue);
                    // ESC hack around licenses that are build with 32 cameras
                    if (name == "IpCameras"
                        && feMaxValue == 32)
                    {
                        feMaxValue = 64;
                    }
                }
                return new NumberedFeatureData(name, feValue, feMaxValue);
            }
            catch (FormatException)
            { }

            try
            {
                bool boValue = bool.Parse(value);
                return new BooleanFeatureData(name, boValue);
            }
            catch (FormatException)
            { }
            try
            {
                string[] versionElements = value.Split('.');
                if (versionElements.Length >= 2)
                {
                    Version versionNr = new Version(int.Parse(versionElements[0]), int.Parse(versionElements[1]));
                    return new VersionFeatureData(name, versionNr);
                }
            }
            catch (FormatException)
            { }
            return null;
        }
        /// <summary>
        /// Logs the state, clears the service's settings so features missing from this summary do
        /// not linger, pushes each summary feature through its kind-specific SetFeature, and
        /// finally hands over the activation infos.
        /// </summary>
        private void PropagateFeatures()
        {
            if (featureSummary == null)
            {
                return;
            }
            DumpA();
            featureService.ClearSettings();

            foreach(string name in featureSummary.Keys)
            {
                FeatureData f = (FeatureData)featureSummary[name];
                if (f != null)
                {
                    f.PropagateFeature(featureService);
                }
            }
            featureService.SetLicenseStatus(activationInfos);
        }
        /// <summary>
        /// Logs each activation state and the merged feature values; an expiry is shown only when
        /// it is below MAX_DATE_OFFSET.
        /// </summary>
        private void DumpA()
        {
            logger.Debug("Activation States:");
            foreach (ActivationInfo ai in activationInfos)
            {
                logger.Debug(string.Format("{0}:\t{1}\t {2}",
                    ai.LicenseName, ai.ActiState, ai.Expiry < ChessBoard.MAX_DATE_OFFSET ? ai.Expiry.ToString() : ""));
            }
            logger.Debug("Merge Result:");
            foreach (string s in featureSummary.Keys)
            {
                FeatureData f = (FeatureData)featureSummary[s];
                if (f != null)
                {
                    logger.Debug(f.Name + " = " + f.Value);
                }
            }
        }
        /// <summary>
        /// Logs every package's features and then the summary. PackageData does not override
        /// ToString, so each package prints as its type name.
        /// </summary>
        private void Dump()
        {
            Hashtable featureSummary = this.featureSummary;

            foreach(PackageData p in packages)
            {
                logger.Debug("#############################################");
                logger.Debug("Package: " + p.ToString());
                foreach(string s in p.featureName2Feature.Keys)
                {
                    logger.Debug("\tFeature: " + s + ", Value: " + ((FeatureData)p.featureName2Feature[s]).Value);
                }
            }
            logger.Debug("**** Maximum Feature Set ******************");
            foreach (string s in featureSummary.Keys)
            {
                logger.Debug("\tFeature: " + s + ", Value: " + ((FeatureData)featureSummary[s]).Value);
            }
        }

        /// <summary>
        /// Write-only; it supplies the accessor used by PropagateFeatures.
        /// </summary>
        internal SupportedFeatureService.PrivateAccessor FeatureService
        {
            set { featureService = value; }
        }
    }
}
