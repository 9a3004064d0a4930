using System.Runtime.InteropServices;

namespace LicensingFacade
{
    /// <summary>
    /// Interface to the Licensing
    /// </summary>
    [Guid("03C83D07-09E1-45fc-87C8-F71F73BA7B58")]
    public interface ILicensing
    {
        /// <summary>
        /// Loads all licensesystems
        /// </summary>
        /// <param name="BasePackage">BasePackage to be loaded. "PELVABEX3_LITE" or "PELVABEX3"</param>
        /// <returns>true if everything went fine, false if not</returns>
        bool Load(string BasePackage);

        /// <summary>
        /// Determines whether the specified feature is licensed.
        /// </summary>
        /// <param name="featureName">Name of the feature, ie "OPC", "Matrix","Workstation"</param>
        /// <returns>
        ///     true if the specified feature is licensed; otherwise, false.
        /// </returns>
        bool IsFeatureLicensed(string featureName);

        /// <summary>
        /// Gets the licensed quantity for the specified feature.
        /// </summary>
        /// <param name="featureName"></param>
        /// <returns></returns>
        long GetLicensedQuantityForFeature(string featureName);

        /// <summary>
        /// Gets the licensestatus for all licenses of a category
        /// </summary>
        /// <param name="pckType">LicenseType: 0-Basepackage, 1-Client, 2-DSCP, 3-Documentation, 4-Number of Cameras, 5-AddChannel, 6-DeviceOption, </param>
        /// <returns></returns>
        LicStatus[] GetLicenseStatus(int pckType);

        /// <summary>
        /// Gets the signature.
        /// </summary>
        /// <param name="ignoreHarddisk">if set to <c>true</c> [ignore harddisk].</param>
        /// <param name="signature">The signature.</param>
        /// <param name="fromHardlock"></param>
        void GetSignature(bool ignoreHarddisk, out string signature, out bool fromHardlock);

        /// <summary>
        /// This builds a token from the given id and algorithm version without reading the
        /// hardware, and returns it as raw bytes rather than hex text. Unlike GetSignature, nothing
        /// is formatted. A COM caller receives a byte array and must turn it into text itself if it
        /// is shown to a user. This member forwards directly to the token provider, so its result
        /// depends only on the two arguments passed in.
        /// </summary>
        byte[] CalculateToken(uint nAlgorithmVersion, string id);
    
        /// <summary>
        /// Activates the the feature or BasePackage with the specified activation key.
        /// </summary>
        /// <param name="ignoreHarddisk"></param>
        /// <param name="name">Name of the feature or BasePackage.</param>
        /// <param name="key">Activation key from the licensing website.</param>
        /// <returns></returns>
        bool Activate(bool ignoreHarddisk, string name, string key);

        /// <summary>
        /// Kept for interface compatibility.
        /// </summary>
        /// <param name="license">The license.</param>
        void Import(byte[] license, string name);

        /// <summary>
        /// Clones the specified clonelingLocation.
        /// </summary>
        /// <param name="clonelingLocation"></param>
        void Clone(string clonelingLocation);

        /// <summary>
        /// Determines whether any base package is activ.
        /// </summary>
        /// <returns>
        /// 	1 if any base package is active; otherwise, 0.
        /// </returns>
        long IsAnyBasePackageActive();
    }
}
