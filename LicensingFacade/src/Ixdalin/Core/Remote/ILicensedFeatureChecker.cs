using System;
using System.Collections;

namespace Ixdalin.Core.Remote
{
    /// <summary>
    /// This is the interface to check if a certain Feature is available.
    /// </summary>
    public interface ILicensedFeatureChecker
    {
        /// <summary>
        /// Does the license contain a certain Feature? I.e. "Data Enrolment" or "Workstations".
        /// </summary>
        /// <param name="featureName">Limited to names known by backend! No typos please!</param>
        /// <returns>Is the requested Feature available?</returns>
        bool IsFeatureLicensed(string featureName);



        /// <summary>
        /// Returns the cardinality of a Feature.
        /// Ie. how many Cameras are supported in this configuration?
        /// </summary>
        /// <param name="featureName">"Cameras" or "Workstations" or "Cards"</param>
        /// <returns>Cardinality</returns>
        long GetLicensedQuantityForFeature(string featureName);
        
        /// <summary>
        /// Returns the version stamp of a Feature.
        /// Ie. the coarsest granularity of a publication in this configuration?
        /// </summary>
        /// <param name="featureName">"Cameras" or "Workstations" or "Cards"</param>
        /// <returns>VersionStamp</returns>
        System.Version GetLicensedVersionStampForFeature(string featureName);

        /// <summary>
        ///     Gets various lics data (base, extended or upgrade) using the current type.
        /// </summary>
        /// <param name="pckType">0=base,1=upg, 2=ext</param>
        /// <returns></returns>
        ArrayList GetLicenseStatus(int pckType);

        /// <summary>
        /// This method is used to determine if a base package with a time restriction
        /// is currently active.
        /// </summary>
        /// <returns>
        /// 0 if a base package without demo restriction is active. 
        /// -1 if no base package is active.
        /// Otherwise the maximum demo time of the active demo packages.
        /// </returns>
        long IsAnyBasePackageActive();
    }

    /// <summary>
    /// This is the interface to evaluate the key data and the activity file.
    /// </summary>
    public interface IActivityManager
    {
        /// <summary>
        /// Determines whether the instance is valid.
        /// </summary>
        /// <param name="license">license data</param>
        /// <param name="location">location of the license</param>
        /// <param name="token_version">type of active data</param>
        /// <returns></returns>
        bool IsValid(byte[] license, string location, uint token_version);

        /// <summary>
        /// Validates the specified license.
        /// </summary>
        /// <param name="activity">The activity file</param>
        /// <param name="location">The location of the license</param>
        /// <param name="token_version">The type of license</param>
        /// <returns>True if license is valid</returns>
        bool Validate(byte[] activity, string location, uint token_version);
    }

    /// <summary>
    /// Brings license data into the system. Clone is kept separate because an import is not always
    /// followed by a clone.
    /// </summary>
    public interface IImportFeatureManager
    {
        /// <summary>
        /// Imports the specified license.
        /// </summary>
        /// <param name="license">The license key.</param>
        /// <param name="duration">The duration.</param>
        void Import(byte[] license, string duration);

        /// <summary>
        /// Clones the Base, Upgrade and Extension packages that are in the offlineCopy from one
        /// location to another. Should be called after Import. This is intentionally separated
        /// from Import because importing may not be always followed by cloning.
        /// </summary>
        /// <param name="clonelingLocation">Single String with path.</param>
        void Clone(string clonelingLocation);
    }
}
